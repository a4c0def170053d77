/*
 * A solid angle stored in square radians, with square-degree, square-milliradian and
 * square-microradian views and conversion constructors. Its arithmetic yields plain ratios, scaled
 * angles or a PerSolidAngle reciprocal.
 */
namespace SeltaVel.Core.Units
{
	using SeltaVel.Core.Maths;
	using Newtonsoft.Json;
	using System;

	public struct SolidAngle
	{
		#region PublicVariables
		[JsonProperty]
		public double RadSquared { get; private set; }
		public double DegSquared => RadSquared * EoMaths.kRad2Deg * EoMaths.kRad2Deg;
		/// <summary>
		/// The milli and micro factors are squared along with the unit, giving 1e6 and 1e12 rather
		/// than 1e3 and 1e6.
		/// </summary>
		public double mRadSquared => RadSquared * 1000000;
		public double uRadSquared => RadSquared * 1000000000000;
		#endregion
		#region Constructors
		public SolidAngle(double angle, SolidAngleUnit unit)
		{
			switch (unit)
			{
				case SolidAngleUnit.RadSquared:
					RadSquared = angle;
					break;
				case SolidAngleUnit.DegSquared:
					RadSquared = EoMaths.kDeg2Rad * EoMaths.kDeg2Rad * angle;
					break;
				case SolidAngleUnit.mRadSquared:
					RadSquared = angle / 1000000;
					break;
				case SolidAngleUnit.uRadSquared:
					RadSquared = angle / 1000000000000;
					break;
				default:
					throw new NotSupportedException("Solid angle unit not accepted");
			}
		}
		#endregion
		#region PublicFunctions
		public Angle SquareRoot()
		{
			// Takes the square root of the square-radian value as an angle in radians, so 4 gives
			// 2 rad.
			return new Angle(Math.Sqrt(RadSquared), AngleUnit.Rad);
		}
		#endregion
		#region Operators
		public static double operator /(SolidAngle a, SolidAngle b)
		{
			// Both sides carry the same squared degree factor, so the ratio equals the one taken
			// in square radians.
			return a.DegSquared / b.DegSquared;
		}

		public static SolidAngle operator +(SolidAngle a, SolidAngle b)
		{
			return new SolidAngle(a.RadSquared + b.RadSquared, SolidAngleUnit.RadSquared);
		}
		public static double operator *(SolidAngle a, PerSolidAngle b)
		{
			return a.RadSquared * b.PerSquareRad;
		}
		public static SolidAngle operator /(SolidAngle a, double b)
		{
			return new SolidAngle(a.DegSquared / b, SolidAngleUnit.DegSquared);
		}
		public static double operator *(PerSolidAngle a, SolidAngle b)
		{
			return a.PerSquareRad * b.RadSquared;
		}

		public PerSolidAngle Flip()
		{
			// A zero solid angle gives an infinite reciprocal under double division.
			return new PerSolidAngle(1 / RadSquared, PerSolidAngleUnit.PerSquareRad);
		}
		#endregion

	}
}
