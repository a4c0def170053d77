/*
 * Stateless angle and rotation helpers that mix Unity quaternions with plain degree values. Most
 * wrapping helpers apply a single ±360 correction, so they assume inputs no more than one turn
 * outside the target range. Azi and Eli feed Azimuth and Elevation, and Azimuth in turn feeds
 * GetRangeAndAzimuth. MeasureAngularVelocity is the one method that keeps caller state, through
 * its ref argument, and it returns radians per second.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using JetBrains.Annotations;
using UnityEngine;

namespace SeltaVel.Core.Help
{
    /// <summary>
    /// Stateless helpers; angles are in degrees unless a method multiplies by Mathf.Deg2Rad or
    /// passes values straight to Mathf.Sin, Mathf.Cos or Mathf.Atan2.
    /// </summary>
    public static class Angles
	{
		/// <summary>
		/// Immutable pair returned by GetRangeAndAzimuth: Range is a distance and Azimuth a signed
		/// horizontal angle in degrees.
		/// </summary>
		public struct RangeAndAzimuth
		{
			public float Range { get; private set; }
			public float Azimuth { get; private set; }

			public RangeAndAzimuth(float range, float azimuth)
			{
				Range = range;
				Azimuth = azimuth;
			}
		}

		/// <summary>
		/// Unity's eulerAngles come back in 0..360, and each axis is folded to -180..180, so a 350°
		/// yaw is reported as -10°. Roll is read from z, pitch from x and yaw from y.
		/// </summary>
		public static void SanitiseRollPitchYaw(Quaternion rotation, out float roll, out float pitch, out float yaw)
		{
			Vector3 euler = rotation.eulerAngles;

			roll = FixRot180To180(euler.z);
			pitch = FixRot180To180(euler.x);
			yaw = FixRot180To180(euler.y);
		}

		/// <summary>
		/// Finds the rotation taken since lastRot, wraps each Euler component to -180..180 with
		/// DeltaAngle, converts it to radians and divides by the cached fixed timestep. lastRot is
		/// then overwritten, so call this once per fixed step with the same variable. Example: a 1°
		/// yaw change over a 0.02 s step gives about 0.01745 / 0.02 ≈ 0.87 rad/s on y.
		/// </summary>
		public static Vector3 MeasureAngularVelocity(Quaternion rotation, ref Quaternion lastRot)
		{
			Quaternion q1 = rotation * QuaternionSafe.Inverse(lastRot);
			Vector3 euler = QuaternionSafe.eulerAngles(q1); 
			Vector3 angularV = new Vector3
		   (
		       Mathf.DeltaAngle(0,euler.x) * Mathf.Deg2Rad,
			   Mathf.DeltaAngle(0,euler.y) * Mathf.Deg2Rad,
		       Mathf.DeltaAngle(0,euler.z) * Mathf.Deg2Rad
		   );

			angularV /= GameTimer.Instance.FixedDeltaTimeCache;
			lastRot = rotation;
			return angularV;
		}

		/// <summary>
		/// Extends the rotation from q1 (at t1) to q2 (at t2) on to time t3 by scaling its angle
		/// about the same axis by (t3-t1)/(t2-t1). Example: if q2 is q1 turned 10° with t1 = 0 and
		/// t2 = 1, then t3 = 2 gives a ratio of 2 and the result is q1 turned 20°.
		/// </summary>
		public static Quaternion QuaternionExtrapolation(Quaternion q1, Quaternion q2, float t1, float t2, float t3)
		{
			Quaternion rot = q2 * Quaternion.Inverse(q1);
			double rotRatio = (t3-t1)/(t2-t1);
 
			Vector3 axis = Vector3.zero;
			float angle;
			rot.ToAngleAxis(out angle, out axis);

			// ToAngleAxis reports 0..360; turning angles above 180 into negatives makes the
			// extrapolation follow the short way round.
			if (angle > 180f)
				angle -= 360f;

			angle = angle * (float)rotRatio % 360f;
			rot = Quaternion.AngleAxis(angle, axis);
			return rot * q1;
		}

		/// <summary>
		/// First limits desired to at most maxAngleFromReference degrees away from reference, then
		/// moves current toward that limited goal by at most slerpAngle degrees, so one call never
		/// turns current further than slerpAngle.
		/// </summary>
		public static Quaternion SlerpToARotationNotSoDifferentFromThisOne(Quaternion desired, Quaternion current, Quaternion reference, float maxAngleFromReference, float slerpAngle)
		{
			Quaternion newQuat = Quaternion.RotateTowards(reference, desired, maxAngleFromReference);
			return Quaternion.RotateTowards(current, newQuat, slerpAngle);
		}

		/// <summary>
		/// Returns the signed angle from (x1, y1) to (x2, y2) in radians within -π..π, as atan2 of
		/// their 2D cross product over their dot product. It also logs a warning through AdvLogger
		/// on every call.
		/// </summary>
		public static float TwoDClockwiseAngle(float x1, float y1, float x2, float y2)
		{
			AdvLogger.LogWarning("Probably bullshit", LogOptions._AlertDevInGameOnHudOnly);
			float f1 = x1 * x2 + y1 * y2;
			float f2 = x1 * y2 - y1 * x2;
			float angle = Mathf.Atan2(f2, f1);
			return angle;
		}

		/// <summary>
		/// Measures radians from the +y axis, because x and y are swapped in Atan2: (1, 0) gives
		/// π/2 and (0, -1) gives π.
		/// </summary>
		public static float TwoDVectorToClockwiseAngle(Vector2 v)
		{
			return Mathf.Atan2(v.x, v.y);

		}

		public static float RpmToDegreesPerSecond(float rpm)
		{
			// 360 / 60
			return rpm * 6f;
		}

		/// <summary>
		/// 0.1047 approximates 2π/60, the radians per second in one rpm, so 10.47 rad/s gives about
		/// 100 rpm.
		/// </summary>
		public static float RadiansPerSecondToRpm(float radpersec)
		{
			// 2.0 * Mathf.PI / 60f
			return radpersec / 0.1047f;
		}

		public static float RpmToRadiansPerSecond(float rpm)
		{
			// 2.0 * 3.1415926535897931f / 60f
			return 0.1047f * rpm;
		}

		public static float RpmToRps(float rpm)
		{
			return rpm / 60f;
		}

		/// <summary>
		/// Both directions are reduced to headings with Azi, and DeltaAngle returns the shortest
		/// signed turn between them, in -180..180: headings 170 and -170 give 20.
		/// </summary>
		public static float Azimuth(Vector3 currentDirection, Vector3 targetDirection)
		{
			float currentAzi = Azi(currentDirection);
			float wantedAzi = Azi(targetDirection);
			return Mathf.DeltaAngle(currentAzi, wantedAzi);
		}

		public static float Elevation(Vector3 currentDirection, Vector3 targetDirection)
		{
			float currentEli = Eli(currentDirection);
			float wantedEli = Eli(targetDirection);
			return Mathf.DeltaAngle(currentEli, wantedEli);
		}

		/// <summary>
		/// Heading in degrees about the y axis, measured from +z toward +x: (1, 0, 0) gives 90 and
		/// (0, 0, -1) gives 180.
		/// </summary>
		public static float Azi(Vector3 dir)
		{
			dir.Normalize();
			return 57.29578f * Mathf.Atan2(dir.x, dir.z);
		}

		/// <summary>
		/// Pitch in degrees from the horizontal plane, negated so that upward directions come out
		/// negative: (0, 1, 1) gives -45.
		/// </summary>
		public static float Eli(Vector3 dir)
		{
			dir.Normalize();
			float num = Mathf.Sqrt(dir.z * dir.z + dir.x * dir.x);
			return -(57.29578f * Mathf.Atan2(dir.y, num));
		}

		/// <summary>
		/// Degree angle from dir1 to dir2 about normal n, positive when dir1 × dir2 points along n.
		/// The second Atan2 argument equals the dot product of both vectors projected into the
		/// plane only when n has unit length.
		/// </summary>
		public static float SignedAngleInPlane(Vector3 dir1, Vector3 dir2, Vector3 n)
		{
			return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(dir1, dir2)), Vector3.Dot(dir1, dir2) - Vector3.Dot(dir1, n) * Vector3.Dot(dir2, n)) * 57.29578f;
		}

		/// <summary>
		/// Flattens both vectors onto the horizontal plane and tests whether they are within 45° of
		/// each other; TwoQuadrant below uses 90° instead.
		/// </summary>
		public static bool Quadrant(Vector3 dir1, Vector3 dir2)
		{
			dir1.y = 0f;
			dir2.y = 0f;
			float num = Vector3.Angle(dir1, dir2);
			return num <= 45f;
		}

		public static bool TwoQuadrant(Vector3 dir1, Vector3 dir2)
		{
			dir1.y = 0f;
			dir2.y = 0f;
			float num = Vector3.Angle(dir1, dir2);
			return num <= 90f;
		}

		/// <summary>
		/// With angle π/2, (0, 1, 0) becomes (0, 0, 1); x is unchanged.
		/// </summary>
		public static Vector3 RotateX(Vector3 v, float angle)
		{
			float sin = Mathf.Sin(angle);
			float cos = Mathf.Cos(angle);

			float y = v.y;
			float z = v.z;

			v.y = cos * y - sin * z;
			v.z = cos * z + sin * y;
			return v;
		}

		/// <summary>
		/// With angle π/2, (1, 0, 0) becomes (0, 0, -1); y is unchanged.
		/// </summary>
		public static Vector3 RotateY(Vector3 v, float angle)
		{
			float sin = Mathf.Sin(angle);
			float cos = Mathf.Cos(angle);

			float x = v.x;
			float z = v.z;

			v.x = cos * x + sin * z;
			v.z = cos * z - sin * x;
			return v;
		}

		/// <summary>
		/// With angle π/2, (1, 0, 0) becomes (0, 1, 0); z is unchanged.
		/// </summary>
		public static Vector3 RotateZ(Vector3 v, float angle)
		{
			float sin = Mathf.Sin(angle);
			float cos = Mathf.Cos(angle);

			float x = v.x;
			float y = v.y;


			v.x = cos * x - sin * y;
			v.y = cos * y + sin * x;
			return v;
		}

		/// <summary>
		/// Builds a look rotation toward dir1 using refQuat's up as the up hint, expresses it
		/// relative to refQuat, and packs its Euler angles as (roll, pitch, yaw) rather than in x,
		/// y, z order. Pitch and yaw are folded to -180..180, but roll is left in 0..360.
		/// </summary>
		public static Vector3 GetRollPitchYaw(Vector3 dir1, Quaternion refQuat)
		{
			Quaternion dir1Quat = Quaternion.LookRotation(dir1, refQuat * new Vector3(0, 1, 0));
			dir1Quat = Quaternion.Inverse(refQuat) * dir1Quat;
			float roll = dir1Quat.eulerAngles.z;
			float yaw = dir1Quat.eulerAngles.y;
			float pitch = dir1Quat.eulerAngles.x;
			if (yaw > 180f)
			{
				yaw -= 360f;
			}
			if (pitch > 180f)
			{
				pitch -= 360f;
			}
			return new Vector3(roll, pitch, yaw);
		}

		// Node.Fix that all angles are 0-360, return distance from rotation that angle clockworks around to reach target
		public static float Clockwise(float rotation, float target)
		{
			// Maps inputs in -360..0 into 0..360 so the subtraction compares two values on one
			// scale. Example: rotation 350 and target 10 give -340, which is raised to 20.
			if (rotation < 0)
				rotation += 360;

			if (target < 0)
				target += 360;

			float searchDistance = target - rotation;

			if (searchDistance < 0)
				searchDistance += 360;

			// The distance is in 0..360.
			return searchDistance;

		}

		// Return the difference (angular in this case) of two rotation and a target rotation, in the -180 to 180 range
		public static float SmallestAngle(float rotation, float target)
		{
			// find the biggest angular distance between the rotation and the target, in the range 0 - 360
			// use that to find a range 0 - 180, and then use that to return -180 to 180
			float dif = target - rotation;

			// Only one correction is made each way, so the result lands in -180..180 only while
			// target - rotation is within -540..540. Rotation 350 and target 10 give -340, then
			// 20.
			if (dif > 180f)
				dif = dif - 360f;

			if (dif < -180f)
				dif = dif + 360f;

			return dif;

		}

		/// <summary>
		/// One step of wrapping: inputs from -360 up to but not including 720 end up in 0..360,
		/// with 360 mapped to 0; -30 becomes 330.
		/// </summary>
		public static float FixRot(float rotation)
		{
			if (rotation < 0f)
				rotation += 360f;

			if (rotation >= 360f)
				rotation -= 360f;

			return rotation;
		}

		/// <summary>
		/// Inputs in -540..540 end up in -180..180. Both 180 and -180 are kept as they are, and 270
		/// becomes -90.
		/// </summary>
		public static float FixRot180To180(float rotation)
		{
			if (rotation > 180f)
				rotation -= 360f;

			if (rotation < -180f)
				rotation += 360f;

			return rotation;
		}

		 public static Vector3 RotateAroundPoint(Vector3 originPosition, Quaternion rotation, Vector3 currentPos)
        {
            Vector3 dir = currentPos - originPosition;
            dir = (rotation * dir);
            return dir + originPosition;
        }

		/// <summary>
		/// The offset is rotated in single precision through ToSingle and then added back to the
		/// origin in double precision.
		/// </summary>
		public static Vector3d RotateAroundPoint(Vector3d originPosition, Quaternion rotation, Vector3d currentPos)
		{
			Vector3d dir = currentPos - originPosition;
			dir = new Vector3d(rotation * dir.ToSingle());
			return dir + originPosition;
		}

		// Rotate a point around a point, although Unity's inbuilt function actually moves the pivot to side
		public static Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
		{
			// The angles are Euler degrees, turned into a quaternion by Quaternion.Euler.
			return RotatePointAroundPivot(point, pivot, Quaternion.Euler(angles));
		}

		// Rotate a point around a point, although Unity's inbuilt function actually moves the pivot to side
		public static Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Quaternion rotation)
		{
			return rotation * (point - pivot) + pivot;
		}

        /// <summary>
        /// Zeroes z, which is the roll component in this class's convention (see
        /// SanitiseRollPitchYaw).
        /// </summary>
        public static Vector3 RemoveRoll(Vector3 eulerAngles)
        {
			return new Vector3(eulerAngles.x, eulerAngles.y,0);
        }

		/// <summary>
		/// Rebuilds the rotation from its x and y Euler angles with z set to 0.
		/// </summary>
		public static Quaternion RemoveRoll(Quaternion rot)
		{
			var euler = rot.eulerAngles;
			return Quaternion.Euler(euler.x, euler.y, 0);
		}

		[Pure]
		public static Quaternion RemoveRollAndPitch(Quaternion rot)
		{
			// Only the y Euler angle survives, giving a heading-only rotation.
			var yaw = rot.SafeEulerAngles().y;
			return QuaternionExtensions.Euler(0, yaw, 0);
		}

		/// <summary>
		/// Range is the length from position to nodePos. The offset is divided by that range before
		/// its heading is compared with forward, so azimuth is the signed turn from the bearing of
		/// nodePos to forward's heading, in -180..180.
		/// </summary>
		public static RangeAndAzimuth GetRangeAndAzimuth(Vector3 nodePos, Vector3 forward, Vector3 position)
		{
			Vector3 myPos = nodePos- position;
			float range = myPos.magnitude;
			myPos /= range;
			float azimuth = Azimuth(myPos, forward);

			return new RangeAndAzimuth(range, azimuth);
		}

		/// <summary>
		/// Shifts target by 360 so that target - current lies within -180..180, letting a
		/// controller take the short way round. current is only wrapped locally and is not written
		/// back. Example: target 170 and current -170 differ by 340, so target becomes -190 and the
		/// error is -20.
		/// </summary>
		public static void PrepareAnglesForPid(ref float target, float current)
		{
			target = Angles.FixRot180To180(target);
			current = Angles.FixRot180To180(current);

			if (target - current > 180)
				target = target - 360;
			if (target - current < -180)
				target = target + 360;
		}

    }
}
