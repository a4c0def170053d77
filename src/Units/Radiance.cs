/*
 * Represents radiance stored in watts per square metre per steradian, with milli-, micro- and
 * nanowatt views derived by powers of ten and the constructor converting from each, throwing
 * NotSupportedException otherwise. Multiplying by an Area gives RadiantIntensity and by a
 * SolidAngle gives Irradiance. Unlike the other unit types it is a class, so operators return new
 * instances and a null operand fails when dereferenced.
 */
using System;
using SeltaVel.Core.Units;
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Credit: https://www.thefreedictionary.com/list-of-units-of-measurement.htm
    /// </summary>
    public enum RadianceUnit
    {
        WattsPerMSquarePerSteradian,
        MiliwattsPerMSquarePerSteradian,
        NanowattsPerMSquarePerSteradian,
        MicrowattsPerMSquarePerSteradian,
    }

    public class Radiance
    {
        [JsonProperty] public double WattsPerMSquarePerSteradian { get; private set; }
        /// <summary>
        /// 0.002 W/(m²·sr) reads as 2 mW, 2000 µW and 2e6 nW per m² per sr.
        /// </summary>
        public double MiliwattsPerMSquarePerSteradian => WattsPerMSquarePerSteradian * 1000;
        public double MicrowattsPerMSquarePerSteradian => WattsPerMSquarePerSteradian * 1e6;
        public double NanowattsPerMSquarePerSteradian => WattsPerMSquarePerSteradian * 1e9;

        public Radiance(double radiance, RadianceUnit unit)
        {
            switch (unit)
            {
                case RadianceUnit.WattsPerMSquarePerSteradian:
                    WattsPerMSquarePerSteradian = radiance;
                    break;
                case RadianceUnit.MiliwattsPerMSquarePerSteradian:
                    WattsPerMSquarePerSteradian = radiance / 1000;
                    break;
                case RadianceUnit.MicrowattsPerMSquarePerSteradian:
                    WattsPerMSquarePerSteradian = radiance * 1e-6;
                    break;
                case RadianceUnit.NanowattsPerMSquarePerSteradian:
                    WattsPerMSquarePerSteradian = radiance * 1e-9;
                    break;
                default:
                    throw new NotSupportedException("Not Supported");
            }
        }

        public static RadiantIntensity operator *(Radiance radiance, Area area)
        {
            // Watts per m² per sr times area gives watts per sr, so 4 × 0.5 m² = 2 W/sr; the
            // Area-first overload below repeats it.
            return new RadiantIntensity(radiance.WattsPerMSquarePerSteradian * area.MetersSquared, RadiantIntensityUnit.WattsPerSteradian);
        }

        public static RadiantIntensity operator *(Area area, Radiance radiance)
        {
            return new RadiantIntensity(radiance.WattsPerMSquarePerSteradian * area.MetersSquared, RadiantIntensityUnit.WattsPerSteradian);
        }

        public static Irradiance operator *(Radiance radiance, SolidAngle solidAngle)
        {
            // A steradian is one square radian, so the solid angle's RadSquared is used directly:
            // 2 W/(m²·sr) over 0.1 sr gives 0.2 W/m².
            return new Irradiance(radiance.WattsPerMSquarePerSteradian * solidAngle.RadSquared, IrradianceUnit.WattsPerMSquare);
        }

        public static Radiance operator -(Radiance r, Radiance rr)
        {
            return new Radiance(r.WattsPerMSquarePerSteradian - rr.WattsPerMSquarePerSteradian, RadianceUnit.WattsPerMSquarePerSteradian);
        }

        public static Radiance operator *(Radiance r, double k)
        {
            return new Radiance(r.WattsPerMSquarePerSteradian * k, RadianceUnit.WattsPerMSquarePerSteradian);
        }
    }
}
