/*
 * Holds a double-precision 2-vector with value equality and a matching hash, so it can be a
 * dictionary key.
 */
using System;

namespace SeltaVel.Core.Types
{
	/// <summary>
	/// Double-precision 2-vector. Equality is exact, component by component.
	/// </summary>
	public struct Vector2d : IEquatable<Vector2d>
	{
		public double x;
		public double y;

		public Vector2d(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		public static bool operator ==(Vector2d a, Vector2d b)
		{
			return a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(Vector2d a, Vector2d b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Unlike ==, double.Equals counts NaN as equal to NaN, so a vector holding NaN still
		/// equals itself as a key.
		/// </summary>
		public bool Equals(Vector2d other)
		{
			return x.Equals(other.x) && y.Equals(other.y);
		}

		public override bool Equals(object obj)
		{
			return obj is Vector2d other && Equals(other);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return x.GetHashCode() * 397 ^ y.GetHashCode();
			}
		}
	}
}
