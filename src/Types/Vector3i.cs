using System;
using UnityEngine;

namespace SeltaVel.Core.Types
{
	/// <summary>
	/// Integer 3-vector for block positions; it is a dictionary key and is saved as is.
	/// The public fields x, y and z are the saved file format (blueprints store Vector3i[] with no
	/// converter), so it has no other instance fields or properties.
	/// </summary>
	public struct Vector3i : IEquatable<Vector3i>
	{
		public int x;
		public int y;
		public int z;

		public Vector3i(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3i up => new Vector3i(0, 1, 0);
		public static Vector3i down => new Vector3i(0, -1, 0);
		public static Vector3i left => new Vector3i(-1, 0, 0);
		public static Vector3i right => new Vector3i(1, 0, 0);
		public static Vector3i forward => new Vector3i(0, 0, 1);
		public static Vector3i back => new Vector3i(0, 0, -1);

		public static Vector3i operator -(Vector3i a, Vector3i b)
		{
			return new Vector3i(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static implicit operator Vector3(Vector3i v)
		{
			return new Vector3(v.x, v.y, v.z);
		}

		public static bool operator ==(Vector3i a, Vector3i b)
		{
			return a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator !=(Vector3i a, Vector3i b)
		{
			return !(a == b);
		}

		public bool Equals(Vector3i other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return obj is Vector3i other && this == other;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return (x * 397 ^ y) * 397 ^ z;
			}
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}
}
