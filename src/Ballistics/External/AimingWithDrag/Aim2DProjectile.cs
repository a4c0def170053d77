/*
 * Finds a launch direction for a dragged projectile by rotating the problem into a frame centred
 * on the firing ship with its forward axis toward the target. Brent root finding then searches the
 * fraction of available speed spent vertically. Each trial integrates the flight in _dt steps,
 * applying gravity and the dragger's velocity loss, and stops once the shot's forward distance
 * reaches the moving target's horizontal distance. The altitude miss at that point is the
 * residual. Calculate restores the global inputs and rotates the found velocity back to world
 * space.
 */
using System;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Units;
using UnityEngine;

namespace SeltaVel.Core.Ballistics.External.AimingWithDrag
{
	public class Aim2DProjectile : IAimer
	{
		private readonly float _speed;
		private Vector3 _g;
		/// <summary>
		/// Integration step in seconds; with _maxTime of 20 a trial runs up to 2000 steps.
		/// </summary>
		private float _dt = 0.01f;


		/// <summary>
		/// The frame origin is the firing ship's start position, and the rotation looks from it
		/// toward the target, so in local space the target lies on +z.
		/// </summary>
		private readonly Vector3 _referenceFramePosition;
		private readonly Quaternion _referenceFrameRotation;

		private Vector3 _targetPosition;
		private Vector3 _ownShipPosition;
		/// <summary>
		/// Vy0 and Vz0 hold the vertical and forward launch components of the most recent
		/// SolveVelocity call. Solve reads them after root finding, so the last evaluated guess is
		/// the one used.
		/// </summary>
		private float Vy0;
		private float Vz0;


		/// <summary>
		/// Each instance takes the next value of the static simId counter.
		/// </summary>
		private readonly int _ourSimId;

		/*this is the maximum time that we will attempt to hit a target for. Any further than this will be deemed too far.*/
		private float _maxTime;

		private IDecelerationDueToDrag _dragger;

		private TargetPosCalcer _targetPos;
		/// <summary>
		/// Read by Calculate after solving; a final miss above 10 in altitude turns success into
		/// DidNotActuallyHit.
		/// </summary>
		private float _altErrorOnLastIteration;

		private static int simId = 0;

		public Vector3 OwnShipVelocity { get; set; }
		public Vector3 TargetVelocity { get; set; }
		public bool LobIt { get; set; }
		public float FlightTime { get; private set; }


		public Aim2DProjectile(Vector3 ownShipPosition, Vector3 targetPosition,
			Speed speed, IDecelerationDueToDrag dragger)
		{
			_ownShipPosition = ownShipPosition;
			_targetPosition = targetPosition;
			_dragger = dragger;
			_speed = (float)speed.MetresPerSecond;
			_maxTime = 20;

			_referenceFramePosition = _ownShipPosition;
			Vector3 relPos = _targetPosition - _ownShipPosition;
			_referenceFrameRotation = Quaternion.LookRotation(relPos.normalized);
			_ourSimId = simId++;
		}


		private void CoordTransform()
		{
			_ownShipPosition = Transforms.GlobalToLocal(_ownShipPosition, _referenceFramePosition, _referenceFrameRotation);
			_targetPosition = Transforms.GlobalToLocal(_targetPosition, _referenceFramePosition, _referenceFrameRotation);
			TargetVelocity = Transforms.GlobalDirectionToLocalDirection(TargetVelocity, _referenceFrameRotation);
			OwnShipVelocity = Transforms.GlobalDirectionToLocalDirection(OwnShipVelocity, _referenceFrameRotation);

			// LookRotation keeps world up in the local y-z plane, so gravity should have no local
			// x part; anything above 0.001 throws.
			_g = Transforms.GlobalDirectionToLocalDirection(new Vector3(0, -9.81f, 0), _referenceFrameRotation);
			if (Math.Abs(_g.x) > 0.001)
			{
				throw new ArithmeticException("Why would the gravity be in X?");
			}
		}

		private Vector3 InvCoordTransform(Vector3 localVelocity)
		{
			return Transforms.LocalDirectionToGlobalDirection(localVelocity, _referenceFrameRotation);
		}


		public AimOutcome Calculate(out Vector3 dir)
		{
			// CoordTransform rewrites the positions and velocities in place; they are put back after
			// solving, so a further call on the same instance starts from the same values.
			var global = (_ownShipPosition, _targetPosition, TargetVelocity, OwnShipVelocity);
			CoordTransform();
			var solve = Solve(out dir);
			(_ownShipPosition, _targetPosition, TargetVelocity, OwnShipVelocity) = global;
			if (solve == AimOutcome.Successful)
			{
				dir = InvCoordTransform(dir);
				// Success is downgraded when the last trajectory still missed in altitude by more
				// than 10 or ran to the time cap without reaching the target.
				if (Math.Abs(_altErrorOnLastIteration) > 10 || FlightTime >= _maxTime)
				{
					return AimOutcome.DidNotActuallyHit;
				}
			}

			return solve;
		}

		private AimOutcome Solve(out Vector3 velocityVector)
		{
			_targetPos = new TargetPosCalcer(_dt, _targetPosition, TargetVelocity);
			velocityVector = Vector3.zero;

			// RootFinding.maxIterations is static, so this limit of 10 applies to every Brent call
			// from here on.
			RootFinding.maxIterations = 10;
			int func;
			float start, stop;
			var rtn = RootFindReturn.BothNegative;

			if (LobIt)
			{
				// A lob searches high vertical fractions, 0.45 to 0.999. If that fails, the
				// flatter bracket from -0.15 to 0.55 is tried.
				rtn = RootFinding.Brent(SolveVelocity, out stop, 0.45f, 0.999f, 0.0001f, out func, out start);
			}

			if (!LobIt || rtn != RootFindReturn.Success)
			{
				rtn = RootFinding.Brent(SolveVelocity, out stop, -0.15f, 0.55f, 0.001f, out func, out start);
			}

			// A BothNegative result retries the lower bracket -0.3..0.2, and BothPositive retries
			// 0.1..0.4. MaxIterations is accepted like Success.
			if (rtn == RootFindReturn.BothNegative)
			{
				rtn = RootFinding.Brent(SolveVelocity, out stop, -0.3f, 0.2f, 0.001f, out func, out start);
			}
			else if (rtn == RootFindReturn.BothPositive)
			{
				rtn = RootFinding.Brent(SolveVelocity, out stop, 0.1f, 0.4f, 0.001f, out func, out start);
			}


			if (rtn != RootFindReturn.Success && rtn != RootFindReturn.MaxIterations)
			{
				return AimOutcome.CannotReachInTime;
			}

			// The heading points at where the target will be after FlightTime, flattened to
			// horizontal. The local launch components are rotated onto that heading. The
			// -OwnShipVelocity.x term cancels the ship's sideways motion.
			Vector3 target = _targetPosition + TargetVelocity * FlightTime;
			target.y = 0;
			var quat = Quaternion.LookRotation(target, Vector3.up);
			velocityVector = quat * new Vector3(-OwnShipVelocity.x, Vy0, Vz0);
			return AimOutcome.Successful;
		}

		/*will instigate a search pattern for a solution for direction*/
		private float SolveVelocity(float fractionOfVelocityToUseAsVertical)
		{
			// Speed used sideways to cancel the ship's drift is taken off first. For example,
			// speed 800 with no drift and fraction 0.6 gives Vy0 = 480 and Vz0 = 640. A negative
			// fraction aims downward.
			float availableLateralSpeed = _speed - Mathf.Abs(OwnShipVelocity.x);
			Vy0 = availableLateralSpeed * fractionOfVelocityToUseAsVertical;
			Vz0 = Mathf.Sqrt(availableLateralSpeed * availableLateralSpeed - Vy0 * Vy0);


			Vector3 velocityVectorGuess =
				new Vector3(-OwnShipVelocity.x, Vy0, Vz0);
			// Adding the ship's velocity makes the shell inherit it; the x parts cancel to zero.
			velocityVectorGuess += OwnShipVelocity;
			Vector3 position = Vector3.zero;
			FlightTime = 0;
			Vector3 gravityDelVel = _g * _dt;

			int n = 0;
			while (FlightTime < _maxTime)
			{
				position += velocityVectorGuess * _dt;
				velocityVectorGuess += gravityDelVel;
				velocityVectorGuess -= _dragger.GetVelocityChange(velocityVectorGuess, _dt);

				// The loop continues while the shot's squared forward distance is below the
				// target's squared horizontal distance at step n. It ends when the target is
				// reached, or early if the forward speed falls under 10.
				if (position.z * position.z < _targetPos.GetDistanceAtThisTimestep(n++))
				{
					if (velocityVectorGuess.z < 10)
					{
						break;
					}
				}
				else
				{
					break;
				}

				FlightTime += _dt;
			}

			// A positive result means the shot passed below the target's altitude at that time,
			// and a negative one means above.
			float targetAltGuess = _targetPosition.y + TargetVelocity.y * FlightTime;
			_altErrorOnLastIteration = targetAltGuess - position.y;
			return _altErrorOnLastIteration;
		}

	}
}
