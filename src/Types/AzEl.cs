using System;

namespace SeltaVel.Core.Types
{
	/// <summary>
	/// A place on a planet as seen from its centre: Az and El in degrees (the Euler y and x of the
	/// look rotation from the centre, each in -180..180) and the Altitude above the surface.
	/// </summary>
	public struct AzEl
	{
		public float Az { get; }
		public float El { get; }
		public float Altitude { get; }

		public AzEl(float az, float el) : this(az, el, 0f)
		{
		}

		public AzEl(float az, float el, float altitude)
		{
			Az = az;
			El = el;
			Altitude = altitude;
		}

		/// <summary>
		/// The angle in degrees between the two directions from the planet centre; altitude is
		/// ignored. For example (0, 0) and (90, 0) are 90 apart.
		/// </summary>
		public float DistanceFrom(AzEl other)
		{
			double d2r = Math.PI / 180.0;
			double el1 = El * d2r, el2 = other.El * d2r;
			double cos = Math.Cos(el1) * Math.Cos(el2) * Math.Cos((Az - other.Az) * d2r) + Math.Sin(el1) * Math.Sin(el2);
			return (float)(Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos))) / d2r);
		}
	}
}
