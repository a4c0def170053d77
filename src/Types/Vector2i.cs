using System;
using UnityEngine;

namespace SeltaVel.Core.Types
{
	/// <summary>
	/// Integer 2-vector, e.g. a cell of a 2-D array or a pixel position.
	/// </summary>
	public struct Vector2i : IEquatable<Vector2i>
	{
		public int x;
		public int y;

		public Vector2i(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// [0] is x and [1] is y; any other index throws.
		/// </summary>
		public int this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					default: throw new IndexOutOfRangeException("Vector2i index must be 0 or 1, not " + index);
				}
			}
			set
			{
				switch (index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					default: throw new IndexOutOfRangeException("Vector2i index must be 0 or 1, not " + index);
				}
			}
		}

		/// <summary>
		/// Truncates toward zero, e.g. (2.7, -1.5) gives (2, -1).
		/// </summary>
		public static explicit operator Vector2i(Vector2 v)
		{
			return new Vector2i((int)v.x, (int)v.y);
		}

		public static bool operator ==(Vector2i a, Vector2i b)
		{
			return a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(Vector2i a, Vector2i b)
		{
			return !(a == b);
		}

		public bool Equals(Vector2i other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return obj is Vector2i other && this == other;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return x * 397 ^ y;
			}
		}
	}
}
