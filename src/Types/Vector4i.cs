/*
 * Integer 4-vector compared exactly, field by field; Equals and GetHashCode both go through ==, so
 * equal values always hash alike.
 */
using System;

namespace SeltaVel.Core.Types
{
	/// <summary>
	/// Integer 4-vector. Its public fields x, y, z and w are what gets saved.
	/// </summary>
	public struct Vector4i : IEquatable<Vector4i>
	{
		public int x;
		public int y;
		public int z;
		public int w;

		public Vector4i(int x, int y, int z, int w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static bool operator ==(Vector4i a, Vector4i b)
		{
			return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;
		}

		public static bool operator !=(Vector4i a, Vector4i b)
		{
			return !(a == b);
		}

		public bool Equals(Vector4i other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return obj is Vector4i other && this == other;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Folds x, y, z, w in that order with multiplier 397 and lets overflow wrap; (1,
				// 0, 0, 0) gives 62570773.
				return ((x * 397 ^ y) * 397 ^ z) * 397 ^ w;
			}
		}
	}
}
