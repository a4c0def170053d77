using System;

namespace SeltaVel.Core.Types
{
	/// <summary>
	/// Double-precision rotation with Unity's conventions, so it can be mixed with
	/// UnityEngine.Quaternion results. Equality is exact, component by component.
	/// </summary>
	public struct Quaterniond : IEquatable<Quaterniond>
	{
		public double x;
		public double y;
		public double z;
		public double w;

		public Quaterniond(double x, double y, double z, double w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaterniond identity => new Quaterniond(0, 0, 0, 1);

		/// <summary>
		/// Angles in degrees, applied as Unity does: z first, then x, then y (q = qY * qX * qZ).
		/// For example Euler(0, 90, 0) turns (0, 0, 1) into (1, 0, 0).
		/// </summary>
		public static Quaterniond Euler(double x, double y, double z)
		{
			double hx = x * Math.PI / 360.0;
			double hy = y * Math.PI / 360.0;
			double hz = z * Math.PI / 360.0;
			Quaterniond qx = new Quaterniond(Math.Sin(hx), 0, 0, Math.Cos(hx));
			Quaterniond qy = new Quaterniond(0, Math.Sin(hy), 0, Math.Cos(hy));
			Quaterniond qz = new Quaterniond(0, 0, Math.Sin(hz), Math.Cos(hz));
			return qy * qx * qz;
		}

		/// <summary>
		/// The conjugate divided by the squared length, so non-unit quaternions invert too.
		/// </summary>
		public static Quaterniond Inverse(Quaterniond q)
		{
			double n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaterniond(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		/// <summary>
		/// Applies b first, then a.
		/// </summary>
		public static Quaterniond operator *(Quaterniond a, Quaterniond b)
		{
			return new Quaterniond(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		/// <summary>
		/// Rotates v by a unit quaternion.
		/// </summary>
		public static Vector3d operator *(Quaterniond q, Vector3d v)
		{
			Vector3d u = new Vector3d(q.x, q.y, q.z);
			Vector3d t = 2.0 * Vector3d.Cross(u, v);
			return v + q.w * t + Vector3d.Cross(u, t);
		}

		public static bool operator ==(Quaterniond a, Quaterniond b)
		{
			return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;
		}

		public static bool operator !=(Quaterniond a, Quaterniond b)
		{
			return !(a == b);
		}

		public bool Equals(Quaterniond other)
		{
			return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w);
		}

		public override bool Equals(object obj)
		{
			return obj is Quaterniond other && Equals(other);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int hash = x.GetHashCode();
				hash = hash * 397 ^ y.GetHashCode();
				hash = hash * 397 ^ z.GetHashCode();
				return hash * 397 ^ w.GetHashCode();
			}
		}
	}
}
