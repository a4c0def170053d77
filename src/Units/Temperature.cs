/*
 * An absolute temperature stored in kelvin and saved through OneDoubleJsonConverter via the
 * IOneDoubleToSave property, which reads and writes Kelvin directly. All arithmetic works on
 * kelvin values. The type also derives a peak emission wavelength and a water vapour pressure from
 * itself.
 */
using SeltaVel.Core.JsonPlus.Converters;
using Newtonsoft.Json;
using System;

namespace SeltaVel.Core.Units
{
	[JsonConverter(typeof(OneDoubleJsonConverter))]
	public struct Temperature : IOneDoubleToSave
	{
		public double OurDoubleToSave
		{
			get
			{
				return Kelvin;
			}
			set
			{
				Kelvin = value;
			}
		}

		[JsonProperty]
		public double Kelvin { get; private set; }
		public double mKelvin => Kelvin * 1000;
		/// <summary>
		/// Celsius uses a 273 offset that matches the constructor, so 25 °C is stored as 298 K and
		/// reads back as 25.
		/// </summary>
		public double Celsuis => Kelvin - 273;

		/// <summary>
		/// Applies Wien's displacement law, 0.002897772917 m·K divided by the temperature, so 5800
		/// K peaks near 5.0e-7 m; zero kelvin gives an infinite length.
		/// </summary>
		[JsonIgnore]
		public Length PeakWavelength => new Length(0.002897772917 / Kelvin, LengthUnit.Meters);

		public Pressure WaterSaturationVapourPressure()
		{
			return WaterSaturationVaporPressure.AntoineEquation(this);
		}

		public Temperature(double t, TemperatureUnit unit = TemperatureUnit.Kelvin)
		{
			switch (unit)
			{
				case TemperatureUnit.Kelvin:
					Kelvin = t;
					break;
				case TemperatureUnit.Celsuis:
					Kelvin = t + 273;
					break;
				case TemperatureUnit.mKelvin:
					Kelvin = t / 1000;
					break;
				default:
					new NotImplementedException("This temperature unit is not supported");
					break;
			}
		}

		public static Temperature operator *(double d, Temperature T)
		{
			return new Temperature(T.Kelvin * d, TemperatureUnit.Kelvin);
		}

		public static Temperature operator *(Temperature T, double d)
		{
			return new Temperature(T.Kelvin * d, TemperatureUnit.Kelvin);
		}

		public static Temperature operator /(Temperature T, double d)
		{
			return new Temperature(T.Kelvin / d, TemperatureUnit.Kelvin);
		}

		public static double operator /(Temperature T, Temperature d)
		{
			return T.Kelvin / d.Kelvin;
		}

		public static Temperature operator -(Temperature T, Temperature T2)
		{
			return new Temperature(T.Kelvin - T2.Kelvin, TemperatureUnit.Kelvin);
		}

		public static Temperature operator +(Temperature T, Temperature T2)
		{
			return new Temperature(T.Kelvin + T2.Kelvin, TemperatureUnit.Kelvin);
		}

		public static Temperature operator -(Temperature T)
		{
			return new Temperature(-T.Kelvin, TemperatureUnit.Kelvin);
		}

		public static TemperatureGradient operator /(Temperature t, Length s)
		{
			// Divides kelvin by the length in kilometres, giving kelvin per kilometre: 10 K over 2
			// km is 5 K/km.
			return new TemperatureGradient(t.Kelvin / s.Km, TemperatureGradientUnit.KelvinPerKm);
		}

		/// <summary>
		/// Only strict &lt; and &gt; are defined on this type, so &lt;=, &gt;= and == are not
		/// available for it.
		/// </summary>
		public static bool operator <(Temperature T1, Temperature T2)
		{
			return T1.Kelvin < T2.Kelvin;
		}

		public static bool operator >(Temperature T1, Temperature T2)
		{
			return T1.Kelvin > T2.Kelvin;
		}
	}
}
