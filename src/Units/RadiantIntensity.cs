/*
 * Radiant intensity stored as one double in watts per steradian. Constructors convert from the
 * chosen unit and getters convert back. Operators combine it with other quantities, producing
 * Power when multiplied by a SolidAngle and Irradiance when divided by an Area.
 */
using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
	public struct RadiantIntensity
	{
		[JsonProperty]
		public double WattsPerSteradian { get; private set; }
		[JsonIgnore]
		public double MiliwattsPerSteradian => WattsPerSteradian * 1000;
		[JsonIgnore]
		public double MicrowattsPerSteradian => WattsPerSteradian * 1000000;
		[JsonIgnore]
		public double NanowattsPerSteradian => WattsPerSteradian * 1000000000;

		/// <summary>
		/// Each unit is scaled into watts per steradian, so 500 milliwatts per steradian becomes
		/// 0.5, and an unknown unit throws NotSupportedException.
		/// </summary>
		public RadiantIntensity(double radiantIntensity, RadiantIntensityUnit unit)
		{
			switch (unit)
			{
				case RadiantIntensityUnit.WattsPerSteradian:
					WattsPerSteradian = radiantIntensity;
					break;
				case RadiantIntensityUnit.MiliwattsPerSteradian:
					WattsPerSteradian = radiantIntensity / 1000;
					break;
				case RadiantIntensityUnit.MicrowattsPerSteradian:
					WattsPerSteradian = radiantIntensity * 0.000001;
					break;
				case RadiantIntensityUnit.NanowattsPerSteradian:
					WattsPerSteradian = radiantIntensity * 0.000000001;
					break;
				default:
					throw new NotSupportedException("Not Supported");
			}
		}

		public static RadiantIntensity operator +(RadiantIntensity a, RadiantIntensity b)
		{
			return new RadiantIntensity(a.WattsPerSteradian + b.WattsPerSteradian, RadiantIntensityUnit.WattsPerSteradian);
		}

		public static RadiantIntensity operator -(RadiantIntensity a, RadiantIntensity b)
		{
			return new RadiantIntensity(a.WattsPerSteradian - b.WattsPerSteradian, RadiantIntensityUnit.WattsPerSteradian);
		}

		/// <summary>
		/// Multiplies watts per steradian by steradians to get watts: 0.5 W/sr over 2 sr gives 1 W.
		/// </summary>
		public static Power operator *(RadiantIntensity radiantIntensity, SolidAngle solidAngle)
		{
			return new Power(radiantIntensity.WattsPerSteradian * solidAngle.RadSquared, PowerUnit.Watts);
		}
		public static RadiantIntensity operator *(RadiantIntensity r, double k)
		{
			return new RadiantIntensity(r.WattsPerSteradian * k, RadiantIntensityUnit.WattsPerSteradian);
		}

		/// <summary>
		/// Divides the watts-per-steradian value by the area in square metres.
		/// </summary>
		public static Irradiance operator /(RadiantIntensity r, Area a)
		{
			return new Irradiance(r.WattsPerSteradian / a.MetersSquared, IrradianceUnit.WattsPerMSquare);
		}

	}
}
