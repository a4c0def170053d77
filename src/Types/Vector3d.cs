/*
 * Provides double-precision vector arithmetic, dot and cross products, length and normalisation.
 * It converts from and to Unity's float Vector3 at the edges.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Types
{
	/// <summary>
	/// Double-precision 3-vector for universe positions, where a float would lose precision far
	/// from the origin. Equality is exact, component by component.
	/// </summary>
	public struct Vector3d : IEquatable<Vector3d>
	{
		public double x;
		public double y;
		public double z;

		public Vector3d(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>
		/// Widens each float, so the result holds exactly the Vector3's value.
		/// </summary>
		public Vector3d(Vector3 v) : this(v.x, v.y, v.z)
		{
		}

		public static Vector3d Zero => new Vector3d(0, 0, 0);
		public static Vector3d One => new Vector3d(1, 1, 1);

		public double magnitude => Math.Sqrt(LengthSquared());

		/// <summary>
		/// The zero vector stays zero rather than becoming NaN.
		/// </summary>
		public Vector3d normalized
		{
			get
			{
				double m = magnitude;
				return m > 0 ? this / m : Zero;
			}
		}

		public bool IsZero => x == 0 && y == 0 && z == 0;

		public double LengthSquared()
		{
			return x * x + y * y + z * z;
		}

		/// <summary>
		/// Narrows each component to float, which rounds positions far from the origin.
		/// </summary>
		public Vector3 ToSingle()
		{
			return new Vector3((float)x, (float)y, (float)z);
		}

		public static double Dot(Vector3d a, Vector3d b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3d Cross(Vector3d a, Vector3d b)
		{
			// The formula is right-handed: Cross((1,0,0), (0,1,0)) gives (0,0,1).
			return new Vector3d(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3d operator +(Vector3d a, Vector3d b)
		{
			return new Vector3d(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		/// <summary>
		/// Adds a float Vector3 by widening its components, so the sum stays in double.
		/// </summary>
		public static Vector3d operator +(Vector3d a, Vector3 b)
		{
			return new Vector3d(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3d operator -(Vector3d a, Vector3d b)
		{
			return new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3d operator *(Vector3d a, double k)
		{
			return new Vector3d(a.x * k, a.y * k, a.z * k);
		}

		public static Vector3d operator *(double k, Vector3d a)
		{
			return a * k;
		}

		/// <summary>
		/// Dividing by zero gives infinities or NaN, and normalized checks for that case before it
		/// divides.
		/// </summary>
		public static Vector3d operator /(Vector3d a, double k)
		{
			return new Vector3d(a.x / k, a.y / k, a.z / k);
		}

		public static bool operator ==(Vector3d a, Vector3d b)
		{
			return a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator !=(Vector3d a, Vector3d b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Unlike ==, double.Equals counts NaN as equal to NaN, so a vector holding NaN still
		/// equals itself as a key.
		/// </summary>
		public bool Equals(Vector3d other)
		{
			return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);
		}

		public override bool Equals(object obj)
		{
			return obj is Vector3d other && Equals(other);
		}

		public override int GetHashCode()
		{
			// Mixes the three component hashes with the multiplier 397. Overflow wraps around
			// inside unchecked.
			unchecked
			{
				int hash = x.GetHashCode();
				hash = hash * 397 ^ y.GetHashCode();
				return hash * 397 ^ z.GetHashCode();
			}
		}
	}
}
