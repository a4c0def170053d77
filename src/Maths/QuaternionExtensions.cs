/*
 * Quaternion helpers for Unity's single-precision Quaternion that re-implement engine routines:
 * building rotations from an axis and angle, from Euler angles or from a look direction, plus
 * inverting, normalizing, interpolating and reading Euler angles back out. LengthSquared and xyz
 * are the building blocks the other methods share. Slerp, SlerpUnclamped and RotateTowards all
 * reduce to the same weighted blend of the vector and scalar parts, followed by renormalization.
 * The class keeps no state besides two public angle-conversion constants, and the angles it takes
 * and returns are in degrees.
 */
using System;
using System.Linq;
using UnityEngine;
using SeltaVel.Core.Types;
using SeltaVel.Core.Help;

namespace SeltaVel.Core.Maths
{
    public static class QuaternionExtensions
    {
        /// <summary>
        /// Float forms of π/180 and 180/π; Euler converts its degree inputs with deg2rad.
        /// </summary>
        public static float deg2rad = 0.017453292f;
        public static float rad2deg = 57.295776f;


        /// <summary>
        /// Squared 4-norm, which is 1 for a unit quaternion; Inverse uses it as its divisor.
        /// </summary>
        public static float LengthSquared(this Quaternion q)
        {
            return q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
        }

        public static Vector3 xyz(this Quaternion q)
        {
            return new Vector3(q.x, q.y, q.z);
        }

        /// <summary>
        /// Scales all four components by 1/length in place through the ref receiver, so it must be
        /// called on a variable. A zero quaternion gives 1/0 = infinity and NaN components; Slerp
        /// and SlerpUnclamped check LengthSquared &gt; 0 before calling it.
        /// </summary>
        public static void Normalize(this ref Quaternion q)
        {
            float num1 = 1f / Mathf.Sqrt(LengthSquared(q));
            q.x *= num1;
            q.y *= num1;
            q.z *= num1;
            q.w *= num1;
        }

        /// <summary>
        /// Takes the angle in degrees and uses half of it: the vector part is the unit axis times
        /// sin(θ/2) and w is cos(θ/2). For 180° about (0,2,0) the axis normalizes to (0,1,0) and
        /// the result is (0,1,0,≈0). Normalizing changes only the local copy of the axis.
        /// </summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {

            axis.Normalize();
            float a = angle * Mathf.Deg2Rad * 0.5f;
            axis *= Mathf.Sin(a);
            return new Quaternion(axis.x, axis.y, axis.z,Mathf.Cos(a));
        }

        /// <summary>
        /// Returns the conjugate divided by the squared length, which for a unit quaternion is just
        /// the conjugate. A zero quaternion has no inverse and is returned unchanged.
        /// </summary>
        public static Quaternion Inverse(this Quaternion rotation)
        {
            float num = LengthSquared(rotation);
            if ((double)num != 0.0)
            {
                float num2 = 1f / num;
                return new Quaternion(rotation.x * -num2, rotation.y * -num2, rotation.z * -num2, rotation.w * num2);
            }
            return rotation;
        }

        /// <summary>
        /// Inputs are degrees, with p, y and r turning about x, y and z. The sine and cosine of
        /// each half-angle are computed in double, and the products are cast to float only at the
        /// end. Tracing Euler(0, 90, 0): the y terms give sin and cos of 45° ≈ 0.7071 and the
        /// others give 0 and 1, so x = 0, y = 0.7071, z = 0, w = 0.7071, which is a 90° turn about
        /// y.
        /// </summary>
        public static Quaternion Euler(float p, float y, float r)
        {
            p *= deg2rad;
            y *= deg2rad;
            r *= deg2rad;
            double num1 = (double)r * 0.5;
            double num2 = Math.Sin(num1);
            double num3 = Math.Cos(num1);
            double num4 = (double)y * 0.5;
            double num5 = Math.Sin(num4);
            double num6 = Math.Cos(num4);
            double num7 = (double)p * 0.5;
            double num8 = Math.Sin(num7);
            double num9 = Math.Cos(num7);
            Quaternion quaternion;
            quaternion.x = (float)(num8 * num6 * num3 + num9 * num5 * num2);
            quaternion.y = (float)(num9 * num5 * num3 - num8 * num6 * num2);
            quaternion.w = (float)(num9 * num6 * num3 + num8 * num5 * num2);
            quaternion.z = (float)(num9 * num6 * num2 - num8 * num5 * num3);
            return quaternion;
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        /// <summary>
        /// Builds an orthonormal basis with right = up × forward and up recomputed as forward ×
        /// right. It then converts the matrix whose columns are right, up and forward into a
        /// quaternion. If forward is parallel to up the cross product is zero and the basis
        /// collapses.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            forward.Normalize();
            Vector3 vector3 = Vector3.Cross(up, forward).normalized;
            up = Vector3.Cross(forward, vector3);
            float x1 = vector3.x;
            float y1 = vector3.y;
            float z1 = vector3.z;
            float x2 = up.x;
            float y2 = up.y;
            float z2 = up.z;
            float x3 = forward.x;
            float y3 = forward.y;
            float z3 = forward.z;
            // num1 is the matrix trace. When it is positive, 4w² = trace + 1 exceeds 1, so w can
            // be extracted first with no tiny divisor; otherwise the branch for the largest
            // diagonal entry keeps the square-root argument large. Example: forward (0,0,1) and up
            // (0,1,0) give right (1,0,0), trace 3, num4 = 2 and w = 1, while x, y and z come out
            // 0, the identity.
            float num1 = x1 + y2 + z3;
            Quaternion quaternion = new Quaternion();
            float num2;
            float num3;
            if ((double)num1 > 0.0)
            {
                float num4 = Mathf.Sqrt(num1 + 1f);
                quaternion.w = num4 * 0.5f;
                float num5 = 0.5f / num4;
                quaternion.x = (z2 - y3) * num5;
                quaternion.y = (x3 - z1) * num5;
                quaternion.z = (y1 - x2) * num5;
                return quaternion;
            }
            if ((double)x1 >= (double)y2 && (double)x1 >= (double)z3)
            {
                float num4 = Mathf.Sqrt(1f + x1 - y2 - z3);
                float num5 = 0.5f / num4;
                quaternion.x = 0.5f * num4;
                quaternion.y = (y1 + x2) * num5;
                quaternion.z = (z1 + x3) * num5;
                quaternion.w = (z2 - y3) * num5;
                return quaternion;
            }
            if ((double)y2 > (double)z3)
            {
                float num4 = Mathf.Sqrt(1f + y2 - x1 - z3);
                float num5 = 0.5f / num4;
                quaternion.x = (x2 + y1) * num5;
                quaternion.y = 0.5f * num4;
                quaternion.z = (y3 + z2) * num5;
                quaternion.w = (x3 - z1) * num5;
                return quaternion;
            }
            num2 = Mathf.Sqrt(1f + z3 - x1 - y2);
            num3 = 0.5f / num2;
            quaternion.x = (x3 + z1) * num3;
            quaternion.y = (y3 + z2) * num3;
            quaternion.z = 0.5f * num2;
            quaternion.w = (y1 - x2) * num3;
            return quaternion;
        }


        /// <summary>
        /// t passes through Clamp01; every other step matches SlerpUnclamped. A zero-length input
        /// is skipped in favour of the other input, or identity is returned if both are zero.
        /// </summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = t.Clamp01();
            if (a.LengthSquared() == 0f)
            {
                if (b.LengthSquared() == 0f)
                    return Quaternion.identity;
                else return b;
            }
            else if (b.LengthSquared() == 0f)
                return a;

            // num1 is the 4D dot product. At ±1 the two inputs are the same rotation, so a is
            // returned; this also means only values strictly inside (-1, 1) reach Acos.
            float num1 = a.w * b.w + Vector3.Dot(a.xyz(), b.xyz());
            if ((double)num1 >= 1f || (double)num1 <= -1f)
                return a;

            // q and -q encode the same rotation, so negating b when the dot is negative makes the
            // blend take the shorter arc.
            if ((double)num1 < 0.0)
            {
                b.x = -b.x;
                b.y = -b.y;
                b.z = -b.z;
                b.w = -b.w;
                num1 = -num1;
            }
            float num2, num3;
            // Near a dot of 0.99 the angle f is small and sin f approaches zero, so the weights
            // switch to a plain linear blend (1 - t, t) and rely on the normalization below.
            // Example on the spherical path: a dot of 0 gives f = π/2 and sin f = 1, so t = 0.5
            // gives both weights sin(π/4) ≈ 0.7071.
            if ((double)num1 < 0.98999997973442078)
            {
                float f = Mathf.Acos(num1);
                float num4 = Mathf.Sin(f);
                float num5 = 1f / num4;
                num2 = Mathf.Sin(f * (1f - t)) * num5;
                num3 = Mathf.Sin(f * t) * num5;
            }
            else
            {
                num2 = 1f - t;
                num3 = t;
            }
            Vector3 vector = num2 * a.xyz() + num3 * b.xyz();
            Quaternion quaternion = new Quaternion(vector.x, vector.y, vector.z, num2 * a.w + num3 * b.w);
            // The linear branch leaves the result shorter than unit length, so it is renormalized;
            // a zero result falls back to identity.
            if (quaternion.LengthSquared() > 0f)
            {
                quaternion.Normalize();
                return quaternion;
            }
            else
                return Quaternion.identity;
            
        }



        /// <summary>
        /// Reads Euler angles in degrees without assuming unit length. num is the squared length,
        /// and num2 = xw - yz is half the sine of the x angle times num.
        /// </summary>
        public static Vector3 SafeEulerAngles(this Quaternion q)
        {
            Vector3d euler;
            double num = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            double num2 = q.x * q.w - q.y * q.z;

            // Above 0.499995 of num, sin x exceeds 0.99999 and x sits at +90°, where the y and z
            // angles cannot be separated. x is pinned to π/2, z to 0, and the whole remaining turn
            // goes into y; the next branch mirrors this at -90°.
            if (num2 > 0.49999499320983887 * num)
            {
                euler.x = 1.5707963267948966;
                euler.y = 2.0 * Math.Atan2((double)q.y, (double)q.x);
                euler.z = 0.0;
            }
            else if (num2 < -0.49999499320983887 * num)
            {
                euler.x = -1.5707963267948966;
                euler.y = -2.0 * Math.Atan2((double)q.y, (double)q.x);
                euler.z = 0.0;
            }
            else
            {
                // Away from the poles, the standard asin and atan2 formulas give the x, y and z
                // angles in radians.
                euler.x = Math.Asin(2.0 * (q.w * q.x - q.y * q.z));
                euler.y = Math.Atan2(2.0 * q.w * q.y + 2.0 * q.z * q.x, 1.0 - 2.0 * (q.x * q.x + q.y * q.y));
                euler.z = Math.Atan2(2.0 * q.w * q.z + 2.0 * q.x * q.y, 1.0 - 2.0 * (q.z * q.z + q.x * q.x));
            }
            euler *= 57.295780181884766;
            // C# % keeps the sign of the dividend, so results lie in (-360, 360); NormalizeAngles
            // then moves them into [0, 360] as the engine reports them, e.g. -30 becomes 330.
            euler.x %= 360.0;
            euler.y %= 360.0;
            euler.z %= 360.0;
            return NormalizeAngles(euler.ToSingle());
        }

        private static Vector3 NormalizeAngles(Vector3 angles)
        {
            angles.x = QuaternionExtensions.NormalizeAngle(angles.x);
            angles.y = QuaternionExtensions.NormalizeAngle(angles.y);
            angles.z = QuaternionExtensions.NormalizeAngle(angles.z);
            return angles;
        }

        /// <summary>
        /// Wraps by whole turns. A value of exactly 360 is left as it is, so the range includes
        /// both 0 and 360.
        /// </summary>
        private static float NormalizeAngle(float angle)
        {
            while ((double)angle > 360.0)
                angle -= 360f;
            while ((double)angle < 0.0)
                angle += 360f;
            return angle;
        }


        /// <summary>
        /// Quaternion.Angle gives the separation in degrees, and the step is maxDegreesDelta as a
        /// fraction of it, capped at 1 so it never overshoots. Example: rotations 90° apart with
        /// maxDegreesDelta 30 give t = 1/3. Equal rotations return to directly, which avoids
        /// dividing by zero, and a negative maxDegreesDelta gives a negative t, which
        /// SlerpUnclamped accepts.
        /// </summary>
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float num1 = Quaternion.Angle(from, to);
            if ((double)num1 == 0.0)
                return to;
            float num2 = Mathf.Min(1f, maxDegreesDelta / num1);
            return QuaternionExtensions.SlerpUnclamped(from, to, num2);
        }


        /// <summary>
        /// Same steps as Slerp without clamping, so a t outside [0, 1] goes straight into the sine
        /// weights.
        /// </summary>
        private static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            if (a.LengthSquared() == 0f)
            {
                if (b.LengthSquared() == 0f)
                    return Quaternion.identity;
                return b;
            }
            if ((double)b.LengthSquared() == 0.0)
                return a;
            float num1 = a.w * b.w + Vector3.Dot(a.xyz(), b.xyz());
            if ((double)num1 >= 1.0 || (double)num1 <= -1.0)
                return a;
            if ((double)num1 < 0.0)
            {
                // Negates the vector part through xyz and then w, the same shorter-arc flip as in
                // Slerp.
                Vector3 vector3 = -b.xyz();
                b.x = vector3.x;
                b.y = vector3.y;
                b.z = vector3.z;
                b.w = -b.w;
                num1 = -num1;
            }
            float num2;
            float num3;
            if ((double)num1 < 0.98999997973442078)
            {
                float f = Mathf.Acos(num1);
                float num4 = Mathf.Sin(f);
                float num5 = 1f / num4;
                num2 = Mathf.Sin(f * (1f - t)) * num5;
                num3 = Mathf.Sin(f * t) * num5;
            }
            else
            {
                num2 = 1f - t;
                num3 = t;
            }
            Vector3 vector1 = num2 * a.xyz() + num3 * b.xyz();
            Quaternion quaternion = new Quaternion(vector1.x, vector1.y, vector1.z, num2 * a.w + num3 * b.w);
            if (quaternion.LengthSquared() > 0.0)
            {
                quaternion.Normalize();
                return quaternion;
            }
            return Quaternion.identity;
        }

    }
}
