// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>Rotation quaternion with Unity's conventions: degrees, left-handed, Euler applied Z, then X, then Y.</summary>
    public partial struct Quaternion : IEquatable<Quaternion>
    {
        private const double Deg = 180.0 / Math.PI;
        private const double Rad = Math.PI / 180.0;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    case 3: return w;
                    default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    case 3: w = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
                }
            }
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        public static Quaternion Normalize(Quaternion q)
        {
            double mag = Math.Sqrt((double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w);
            if (mag < Mathf.Epsilon) return identity;
            return new Quaternion((float)(q.x / mag), (float)(q.y / mag), (float)(q.z / mag), (float)(q.w / mag));
        }

        public void Normalize() { this = Normalize(this); }

        public static Quaternion Inverse(Quaternion q)
        {
            float sqr = Dot(q, q);
            if (sqr < Mathf.Epsilon) return identity;
            return new Quaternion(-q.x / sqr, -q.y / sqr, -q.z / sqr, q.w / sqr);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double mag = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
            if (mag < 1E-06) return identity;
            double half = angle * Rad * 0.5;
            double s = Math.Sin(half) / mag;
            return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
        }

        /// <summary>Angle in degrees in [0,360) and unit axis; the axis is right for the identity rotation.</summary>
        public void ToAngleAxis(out float angle, out Vector3 axis)
        {
            Quaternion q = Normalize(this);
            double cw = Math.Max(-1.0, Math.Min(1.0, q.w));
            double a = 2.0 * Math.Acos(cw) * Deg;
            angle = (float)a;
            if (angle >= 360f) angle = 0f;
            double s = Math.Sqrt(1.0 - cw * cw);
            if (s < 1E-06)
                axis = Vector3.right;
            else
                axis = new Vector3((float)(q.x / s), (float)(q.y / s), (float)(q.z / s));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Rad * 0.5, hy = y * Rad * 0.5, hz = z * Rad * 0.5;
            double sx = Math.Sin(hx), cx = Math.Cos(hx);
            double sy = Math.Sin(hy), cy = Math.Cos(hy);
            double sz = Math.Sin(hz), cz = Math.Cos(hz);
            // qY * qX * qZ
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        /// <summary>Euler angles in degrees, each in [0,360).</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = Normalize(this);
                double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
                double m00 = 1 - 2 * (qy * qy + qz * qz);
                double m02 = 2 * (qx * qz + qw * qy);
                double m10 = 2 * (qx * qy + qw * qz);
                double m11 = 1 - 2 * (qx * qx + qz * qz);
                double m12 = 2 * (qy * qz - qw * qx);
                double m20 = 2 * (qx * qz - qw * qy);
                double m22 = 1 - 2 * (qx * qx + qy * qy);
                double ex, ey, ez;
                if (m12 < -0.999999 || m12 > 0.999999)
                {
                    // Looking straight up or down: Y and Z turn about the same axis, so Z is taken as 0.
                    ex = m12 < 0 ? 90.0 : -90.0;
                    ey = Math.Atan2(-m20, m00) * Deg;
                    ez = 0.0;
                }
                else
                {
                    ex = Math.Asin(-m12) * Deg;
                    ey = Math.Atan2(m02, m22) * Deg;
                    ez = Math.Atan2(m10, m11) * Deg;
                }
                return new Vector3(Wrap360(ex), Wrap360(ey), Wrap360(ez));
            }
            set { this = Euler(value); }
        }

        private static float Wrap360(double degrees)
        {
            double d = degrees % 360.0;
            if (d < 0) d += 360.0;
            float f = (float)d;
            return f >= 360f ? 0f : f;
        }

        /// <summary>Rotation whose +Z points along forward and +Y as close to upwards as possible.
        /// A zero or parallel upwards falls back to Vector3.up, then to the shortest turn from +Z.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            // A zero or near-zero forward normalises to zero and silently gives identity here,
            // while Unity also logs a message that the look rotation viewing vector is zero.
            if (f.sqrMagnitude < 0.5f) return identity;
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1E-12f)
                r = Vector3.Cross(Vector3.up, f);
            if (r.sqrMagnitude < 1E-12f)
                return FromToRotation(Vector3.forward, f);
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            return FromBasis(r.x, u.x, f.x, r.y, u.y, f.y, r.z, u.z, f.z);
        }

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

        /// <summary>Quaternion of an orthonormal rotation matrix given row by row.</summary>
        internal static Quaternion FromBasis(double m00, double m01, double m02, double m10, double m11, double m12,
            double m20, double m21, double m22)
        {
            double trace = m00 + m11 + m22;
            double qx, qy, qz, qw;
            if (trace > 0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2;
                qw = 0.25 * s; qx = (m21 - m12) / s; qy = (m02 - m20) / s; qz = (m10 - m01) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2;
                qw = (m21 - m12) / s; qx = 0.25 * s; qy = (m01 + m10) / s; qz = (m02 + m20) / s;
            }
            else if (m11 > m22)
            {
                double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2;
                qw = (m02 - m20) / s; qx = (m01 + m10) / s; qy = 0.25 * s; qz = (m12 + m21) / s;
            }
            else
            {
                double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2;
                qw = (m10 - m01) / s; qx = (m02 + m20) / s; qy = (m12 + m21) / s; qz = 0.25 * s;
            }
            return Normalize(new Quaternion((float)qx, (float)qy, (float)qz, (float)qw));
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 a = fromDirection.normalized, b = toDirection.normalized;
            if (a.sqrMagnitude < 0.5f || b.sqrMagnitude < 0.5f) return identity;
            Vector3 axis = Vector3.Cross(a, b);
            float angle = Vector3.Angle(a, b);
            if (axis.sqrMagnitude < 1E-12f)
            {
                if (angle < 90f) return identity;
                // Opposite: half turn about any axis perpendicular to a.
                axis = Vector3.Cross(a, Vector3.right);
                if (axis.sqrMagnitude < 1E-12f) axis = Vector3.Cross(a, Vector3.up);
                return AngleAxis(180f, axis);
            }
            return AngleAxis(angle, axis);
        }

        /// <summary>Angle in degrees between two rotations.</summary>
        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
            return dot > 0.999999f ? 0f : (float)(Math.Acos(dot) * 2.0 * Deg);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));

        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            double cos = Dot(a, b);
            double sign = 1.0;
            if (cos < 0) { cos = -cos; sign = -1.0; }
            double wa, wb;
            if (cos > 0.9995)
            {
                wa = 1.0 - t;
                wb = t;
            }
            else
            {
                double theta = Math.Acos(cos);
                double sin = Math.Sin(theta);
                wa = Math.Sin((1.0 - t) * theta) / sin;
                wb = Math.Sin(t * theta) / sin;
            }
            wb *= sign;
            return Normalize(new Quaternion(
                (float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y),
                (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w)));
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle == 0f) return to;
            return SlerpUnclamped(from, to, Math.Min(1f, maxDegreesDelta / angle));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v' = v + w t + q.xyz x t, with t = 2 (q.xyz x v)
            float tx = 2f * (q.y * v.z - q.z * v.y);
            float ty = 2f * (q.z * v.x - q.x * v.z);
            float tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + (q.y * tz - q.z * ty),
                v.y + q.w * ty + (q.z * tx - q.x * tz),
                v.z + q.w * tz + (q.x * ty - q.y * tx));
        }

        /// <summary>Approximate: true when the dot product exceeds 0.999999, so never true against (0,0,0,0).</summary>
        public static bool operator ==(Quaternion lhs, Quaternion rhs) => Dot(lhs, rhs) > 0.999999f;
        public static bool operator !=(Quaternion lhs, Quaternion rhs) => !(lhs == rhs);

        public bool Equals(Quaternion other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
        public override bool Equals(object other) => other is Quaternion q && Equals(q);
        /// <summary>
        /// Hash values differ from Unity's, which combines the component hashes with bit shifts
        /// rather than multiplying by 397, so hashes should not be compared with ones from Unity.
        /// </summary>
        public override int GetHashCode() => unchecked(((x.GetHashCode() * 397 ^ y.GetHashCode()) * 397 ^ z.GetHashCode()) * 397 ^ w.GetHashCode());

        public override string ToString() => ToString("F1");

        public string ToString(string format) =>
            "(" + x.ToString(format, CultureInfo.InvariantCulture) + ", " + y.ToString(format, CultureInfo.InvariantCulture) +
            ", " + z.ToString(format, CultureInfo.InvariantCulture) + ", " + w.ToString(format, CultureInfo.InvariantCulture) + ")";
    }
}
