/*
 * Vector helpers for horizontal (y-ignored) measurements, per-component min, max, abs and
 * rounding, magnitude and distance clamps, NaN checks and random vectors. Two helpers compute
 * pushes: one on a Rigidbody, one on a position. SwapElements and
 * GetDirectionAndDirectionWithoutVertical also hand results back through ref or out parameters,
 * and RotateUsingTorque changes the Rigidbody it is given.
 */
using System;
using System.Text;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using UnityEngine;


namespace SeltaVel.Core.Help
{
    public static class Vectors
    {
        /// <summary>
        /// The cross product of the two unit vectors has length sin θ, so Asin recovers θ, at most
        /// π/2, and θ/dt along that axis is the wanted angular velocity. It is rotated into the
        /// body's principal inertia frame, scaled by the diagonal inertiaTensor, rotated back to
        /// world space and applied as an impulse.
        /// </summary>
        public static void RotateUsingTorque(Rigidbody rb, Vector3 oldPoint, Vector3 newPoint, float dt)
        {
            Vector3 axis = Vector3.Cross(oldPoint.normalized, newPoint.normalized);
            float angle = Mathf.Asin(axis.magnitude);
            Vector3 rotationForce = axis.normalized * angle / dt;
            Quaternion rot = rb.rotation * rb.inertiaTensorRotation;

            Vector3 torque = rot * Vector3.Scale(rb.inertiaTensor, Quaternion.Inverse(rot) * rotationForce);
            rb.AddTorque(torque, ForceMode.Impulse);
        }

        /// <summary>
        /// Horizontal length squared with y ignored; it skips the square root, which is enough for
        /// comparing distances.
        /// </summary>
        public static float sqrMagnitudeNoY(this Vector3 v)
        {
            return v.x*v.x + v.z*v.z;
        }

        public static float magnitudeNoY(this Vector3 v)
        {
            return Mathf.Sqrt(v.x*v.x + v.z*v.z);
        }
        public static double sqrMagnitudeNoY(this Vector3d v)
        {
            return v.x * v.x + v.z * v.z;
        }

        public static bool HasNan(this Vector3 v)
        {
            return (float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z));
        }

        public static bool HasNan(this Vector3d v)
        {
            return (double.IsNaN(v.x) || double.IsNaN(v.y) || double.IsNaN(v.z));
        }
        
        /// <summary>
        /// Lists z, then y, then x as forwards/backwards, upwards/downwards and right/left,
        /// skipping zero components and leaving a trailing space. For example, (-2, 0, 3) gives 3
        /// elements forwards 2 elements left. A zero vector yields an empty string.
        /// </summary>
        public static string DescribeVector(Vector3i v)
        {
            var str = new StringBuilder();

            if (v.z > 0)
                str.AppendFormat("{0} elements forwards ", v.z);
            else if (v.z < 0)
                str.AppendFormat("{0} elements backwards ", -v.z);

            if (v.y > 0)
                str.AppendFormat("{0} elements upwards ", v.y);
            else if (v.y < 0)
                str.AppendFormat("{0} elements downwards ", -v.y);

            if (v.x > 0)
                str.AppendFormat("{0} elements right ", v.x);
            else if (v.x < 0)
                str.AppendFormat("{0} elements left ", -v.x);

            return str.ToString();
        }

        public static Vector3 RandomVector3(float val)
        {
            return new Vector3(Aux.Rnd.NextFloat(-val, val), Aux.Rnd.NextFloat(-val, val), Aux.Rnd.NextFloat(-val, val));
        }

        public static Vector3d RandomVector3d(float val)
        {
            return new Vector3d(Aux.Rnd.NextFloat(-val,val), Aux.Rnd.NextFloat(-val, val), Aux.Rnd.NextFloat(-val, val));
        }

        /// <summary>
        /// Both faces are inclusive. m must be the minimum corner and M the maximum; otherwise the
        /// test fails on the swapped axis.
        /// </summary>
        public static bool InBounds(Vector3 p, Vector3 m, Vector3 M)
        {
            return p.x >= m.x && p.x <= M.x && p.y >= m.y && p.y <= M.y && p.z >= m.z && p.z <= M.z;
        }

        /// <summary>
        /// i selects the component through Vector3's indexer (0 = x, 1 = y, 2 = z), and any other
        /// value throws.
        /// </summary>
        public static void SwapElements(ref Vector3 one, ref Vector3 two, int i)
        {
            float f = one[i];
            one[i] = two[i];
            two[i] = f;
        }

        public static float Max(Vector3 v1)
        {
            return Mathf.Max(Mathf.Max(v1.x, v1.y), v1.z);
        }

        public static int Max(Vector3i v1)
        {
            return Mathf.Max(v1.x, v1.y, v1.z);
        }

         public static Vector3 Max(Vector3 v1, Vector3 v2)
         {
             return new Vector3(Mathf.Max(v1.x,v2.x), Mathf.Max(v1.y,v2.y), Mathf.Max(v1.z,v2.z));
         }

        public static Vector3d Max(Vector3d v1, Vector3d v2)
        {
            return new Vector3d(Math.Max(v1.x, v2.x), Math.Max(v1.y, v2.y), Math.Max(v1.z, v2.z));
        }

        public static float Min(Vector3 v1)
         {
             return Mathf.Min(Mathf.Min(v1.x, v1.y), v1.z);
         }

        public static Vector3 Min(Vector3 v1, Vector3 v2)
        {
            return new Vector3(Mathf.Min(v1.x, v2.x), Mathf.Min(v1.y,v2.y), Mathf.Min(v1.z,v2.z));
        }

        public static Vector3 Abs(Vector3 vect)
        {
            vect.x = Mathf.Abs(vect.x);
            vect.y = Mathf.Abs(vect.y);
            vect.z = Mathf.Abs(vect.z);
            return vect;
        }

        public static Vector3i Max(Vector3i v1, Vector3i v2)
        {
            return new Vector3i(Mathf.Max(v1.x, v2.x), Mathf.Max(v1.y, v2.y), Mathf.Max(v1.z, v2.z));
        }

        public static Vector3i Min(Vector3i v1, Vector3i v2)
        {
            return new Vector3i(Mathf.Min(v1.x, v2.x), Mathf.Min(v1.y, v2.y), Mathf.Min(v1.z, v2.z));
        }

        /// <summary>
        /// Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public static Vector3 Round(Vector3 vect)
        {
            vect.x = (float) Math.Round(vect[0]);
            vect.y = (float) Math.Round(vect[1]);
            vect.z = (float) Math.Round(vect[2]);
            return vect;
        }

        public static Vector3 LimitMagnitudeToOne(Vector3 v)
        {
            float mag = v.magnitude;

            if (mag > 1f)
                return v/mag;

            return v;
        }

         /// <summary>
         /// Scales the vector down to length x while keeping its direction: (6, 8, 0) with x 5
         /// becomes (3, 4, 0).
         /// </summary>
         public static Vector3 LimitMagnitude(Vector3 v, float x)
         {
             float mag = v.magnitude;

             if (mag > x)
                 return v*(x/mag);

             return v;

         }

        /// <summary>
        /// Returns the unit direction from a to b, and through out parameters the unit horizontal
        /// direction and both lengths. Zero lengths skip the division and leave zero vectors.
        /// Example: a at the origin and b at (3, 4, 0) give (0.6, 0.8, 0), distance 5, dirNoY (1,
        /// 0, 0) and distanceNoY 3.
        /// </summary>
        public static Vector3 GetDirectionAndDirectionWithoutVertical(Vector3 a, Vector3 b, out Vector3 dirNoY, out float distance, out float distanceNoY)
        {
            Vector3 dir = b - a;
            dirNoY = new Vector3(dir.x, 0, dir.z);

            distance = dir.magnitude;
            distanceNoY = dirNoY.magnitude;

            if (distanceNoY > 0)
                dirNoY = dirNoY/distanceNoY;

            if (distance > 0)
                dir = dir/distance;

            return dir;
        }

        /// <summary>
        /// Speed of v1 minus the part of v2 lying along v1: with v1 (10, 0, 0), v2 (4, 0, 0) gives
        /// 6 and v2 (0, 4, 0) gives 10.
        /// </summary>
        public static float IncidentVelocityCalculation(Vector3 v1, Vector3 v2)
        {
             return v1.magnitude - Vector3.Dot(v2.normalized, v1.normalized)*v2.magnitude;
        }

        public static int ManhattanDistance(Vector3i A, Vector3i B)
        {
            return Mathf.Abs(A.x - B.x)+Mathf.Abs(A.y - B.y)+Mathf.Abs(A.z - B.z);
        }

        /// <summary>
        /// Only the horizontal part is limited. The point is pulled onto the sphere of radius
        /// maxDistance around reference, then desired's original height is put back, so the
        /// returned point can lie further than maxDistance.
        /// </summary>
        public static Vector3 UpperLimitOnDistance(Vector3 desired, Vector3 reference, float maxDistance)
        {
            float y = desired.y;
            var dir = desired - reference;
            float mag = dir.magnitude;

            if (mag > maxDistance)
            {
                var clamped = reference + dir/mag*maxDistance;
                return new Vector3(clamped.x, y, clamped.z);
            }

            return desired;
        }

        public static Vector3 UpperLimitOnDistance(Vector3 dir, float maxDistance)
        {
            float mag = dir.magnitude;

            if (mag > maxDistance)
                return dir/mag*maxDistance;

            return dir;
        }

        /// <summary>
        /// The first term pulls C toward its foot on the line through A and B, with a strength that
        /// grows with the square of the gap. For A at the origin, B (10, 0, 0) and C (5, 2, 0), it
        /// gives (0, -4, 0) × factor. A non-zero factor2 adds a pull toward B: a unit direction
        /// when B is more than one unit away, and the raw offset otherwise.
        /// </summary>
        public static Vector3 GlobalPositionAdjustmentLinear(Vector3 A, Vector3 B, Vector3 C, float factor, float factor2)
        {
            Vector3 adjust = Vector3.zero;
            Vector3 AB = (B - A).normalized;
            Vector3 AP = C - A;
            Vector3 AY = Vector3.Dot(AB, AP)*AB + A;
            Vector3 YP = AY - C;
            float f = YP.magnitude;
            Vector3 yAdjust = YP*f*factor;
            adjust += yAdjust;

            if (factor2 != 0)
            {
                f = (B - C).magnitude;

                if (f > 1)
                        YP = (B - C)/f;

                yAdjust = YP*factor2;
                adjust += yAdjust;
            }

            return adjust;
        }

        //Should never happen, but did once.
        public static Vector3 RemoveNans(Vector3 position)
        {
            return new Vector3(float.IsNaN(position.x) ? 0f : position.x
                             , float.IsNaN(position.y) ? 0f : position.y
                             , float.IsNaN(position.z) ? 0f : position.z);
        }

        public static float GroundDistance(Vector3 direction)
        {
            direction.y = 0f;
            return direction.magnitude;
        }

        /// <summary>
        /// A vector with no horizontal part normalises to zero.
        /// </summary>
        public static Vector3 NormaliseNoY(Vector3 v)
        {
            v.y = 0f;
            return v.normalized;
        }
    }
}
