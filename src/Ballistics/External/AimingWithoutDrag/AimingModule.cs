/*
 * Aims without drag by solving for the flight time t at which a shot of speed ProjectileVelocity
 * from the moving firing post meets the moving target. Squaring the meeting condition gives a
 * quartic in t, or a quadratic when gravity is zero. One positive root is chosen, the shortest for
 * a low arc or the longest for a high arc. The aim direction then follows from that time. The
 * results are kept in the Solved properties.
 */
using SeltaVel.Core.Maths;
using UnityEngine;

namespace SeltaVel.Core.Ballistics.External.AimingWithoutDrag
{
	public class AimingModule
	{
		public Vector3 TargetPosition { get; set; }
		public Vector3 TargetVelocity { get; set; }
		public Vector3 FirePostPosition { get; set; }
		public Vector3 FirePostVelocity { get; set; }
		public bool UseGravity { get; set; } = true;
		public float ProjectileVelocity { get; set; }


		public float FlightTimeSolved { get; private set; }

		public Vector3 TargetPositionSolved { get; private set; }
		public Vector3 DirectionSolved { get; private set; }


		/// <summary>
		/// Cached roots from CalculateFlightTimes. NaN entries mean there is no root.
		/// </summary>
		private Vector4 allFlightTimes;

		public AimingModule()
		{

		}

		public Vector3 CalculateAimDirectionInfiniteVelocity()
		{
			DirectionSolved = (TargetPosition - FirePostPosition).normalized;
			TargetPositionSolved = TargetPosition;
			FlightTimeSolved = 0;
			return DirectionSolved;
		}

		public Vector3 CalculateAimDirection(IGravity physics, bool recalculateFlightTimes = true, bool lowArcSolution = true)
		{
			// Speeds of 100000 or more count as instant: the aim is a straight line with flight
			// time 0.
			if (ProjectileVelocity >= 100000)
			{
				return CalculateAimDirectionInfiniteVelocity();
			}

			Vector3 gravityForAltitude;
			if (UseGravity)
			{
				// Gravity is taken at the firing altitude and pointed down the world y axis.
				gravityForAltitude = new Vector3(0, -(float) physics.GetGravityForAltitude(FirePostPosition.y)
					.MetersPerSecondSquared, 0);
			}
			else
			{
				gravityForAltitude = Vector3.zero;
			}

			if (recalculateFlightTimes)
			{
				// Passing false reuses roots from an earlier call, for example to switch between
				// low and high arc without solving again.
				CalculateFlightTimes(gravityForAltitude);
			}

			float MinFlightTime;

			if (lowArcSolution)
			{
				MinFlightTime = float.PositiveInfinity;
			}
			else
			{
				MinFlightTime = float.NegativeInfinity;
			}

			for (int i = 0; i < 4; i++)
			{
				if (!float.IsNaN(allFlightTimes[i]) && allFlightTimes[i] > 0)
				{
					if (lowArcSolution)
						MinFlightTime = Mathf.Min(MinFlightTime, allFlightTimes[i]);
					else
						MinFlightTime = Mathf.Max(MinFlightTime, allFlightTimes[i]);

				}
			}

			// An infinity left here means no positive root exists, so the direction becomes the
			// zero vector.
			if (!float.IsInfinity(MinFlightTime))
			{

				FlightTimeSolved = MinFlightTime;
				TargetPositionSolved = TargetPosition + FlightTimeSolved * TargetVelocity;
				// The direction is the displacement the shot's own velocity must cover: the
				// target's point at t, minus gravity's drop ½gt², minus the post's carried motion,
				// minus the start position, divided by speed × t.
				DirectionSolved = (TargetPositionSolved - MinFlightTime * MinFlightTime / 2 * gravityForAltitude -
					MinFlightTime * FirePostVelocity -
					FirePostPosition) / (ProjectileVelocity * MinFlightTime);
				DirectionSolved = DirectionSolved.normalized;
			}
			else
			{
				DirectionSolved = Vector3.zero;
			}

			return DirectionSolved;
		}

		public void CalculateFlightTimes(Vector3 gravityForAltitude)
		{
			Vector3 delV = TargetVelocity - FirePostVelocity;
			Vector3 relPos = TargetPosition - FirePostPosition;
			if (gravityForAltitude.sqrMagnitude == 0f)
			{
				// With no gravity, |relPos + delV·t|² = u²t² gives (|delV|² - u²)t² +
				// 2(delV·relPos)t + |relPos|² = 0.
				float a = delV.sqrMagnitude - ProjectileVelocity * ProjectileVelocity;
				float b = 2 * Vector3.Dot(delV, relPos);
				float c = relPos.sqrMagnitude;
				Vector2 roots = QuadraticEquation.GetRoots(a, b, c, float.NaN);
				allFlightTimes = new Vector4(roots.x, roots.y, float.NaN, float.NaN);
			}
			else
			{
				// With gravity, squaring relPos + delV·t - ½gt² and setting it equal to u²t² gives
				// these coefficients from t⁴ down to the constant term.
				float a = gravityForAltitude.sqrMagnitude / 4;
				float b = -Vector3.Dot(gravityForAltitude, delV);
				float c = delV.sqrMagnitude - Vector3.Dot(gravityForAltitude, relPos) -
					ProjectileVelocity * ProjectileVelocity;
				float d = 2 * Vector3.Dot(delV, relPos);
				float e = relPos.sqrMagnitude;
				allFlightTimes = QuarticEquation.GetRoots(a, b, c, d, e);
			}
		}

		/// <summary>
		/// Returns the launch velocity that, with the inherited platform velocity and gravity,
		/// moves from startingPosition to targetPosition in time lob.
		/// </summary>
		private Vector3 GetTrajectoryVelocity(Vector3 startingPosition, Vector3 targetPosition, float lob, Vector3 gravity, Vector3 inheritedPlatformVelocity)
		{
			Vector3 c = lob * lob * gravity / 2f;
			Vector3 a = startingPosition - targetPosition;
			Vector3 b = inheritedPlatformVelocity * lob;
			Vector3 value = -(a + b + c) / lob;
			return value;
		}
	}
}
