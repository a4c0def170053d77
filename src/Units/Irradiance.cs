/*
 * Holds an irradiance in watts per square metre and reads it back in milli-, micro- and nanowatts.
 * Constructors from the smaller units divide down to watts, and every operator works in watts and
 * returns a new value. It converts to illuminance with a caller-given efficacy, to radiance, and
 * to power over an area, combines two values in quadrature, and rescales a per-root-hertz value
 * for an integration period.
 */
using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    public struct Irradiance
    {
        [JsonProperty]
        public double WattsPerMSquare { get; private set; }

        public double MiliwattsPerMSquare
        {
            get { return WattsPerMSquare*1000; }
        }

        public double MicrowattsPerMSquare
        {
            get { return WattsPerMSquare*1000000; }
        }

        public double NanowattsPerMSquare
        {
            get { return WattsPerMSquare*1000000000; }
        }

        /// <summary>
        /// For example 500 mW/m² is stored as 0.5 W/m²; an unlisted unit throws
        /// NotSupportedException.
        /// </summary>
        public Irradiance(double irradiance, IrradianceUnit unit) : this()
        {
            switch (unit)
            {
                case IrradianceUnit.WattsPerMSquare:
                    WattsPerMSquare = irradiance;
                    break;
                case IrradianceUnit.MiliwattsPerMSquare:
                    WattsPerMSquare = irradiance/1000;
                    break;
                case IrradianceUnit.MicrowattsPerMSquare:
                    WattsPerMSquare = irradiance*1e-6;
                    break;
                case IrradianceUnit.NanowattsPerMSquare:
                    WattsPerMSquare = irradiance*1e-9;
                    break;
                default:
                    throw new NotSupportedException("Not Supported");
            }
        }

        /// <summary>
        /// Multiplies watts by the lumens-per-watt factor, so 2 W/m² at 100 lm/W gives 200 lux.
        /// </summary>
        public Illuminance ToIlluminance(double lumensPerWatt)
        {
            return new Illuminance(WattsPerMSquare*lumensPerWatt, IlluminanceUnits.Lux);
        }

        public static Irradiance operator *(double k, Irradiance I)
        {
            return new Irradiance(k*I.WattsPerMSquare, IrradianceUnit.WattsPerMSquare);
        }

        public static Irradiance operator /(Irradiance I, double k)
        {
            return new Irradiance(I.WattsPerMSquare/k, IrradianceUnit.WattsPerMSquare);
        }

        public static Irradiance operator -(Irradiance I1, Irradiance I2)
        {
            return new Irradiance(I1.WattsPerMSquare - I2.WattsPerMSquare, IrradianceUnit.WattsPerMSquare);
        }

        public static Irradiance operator +(Irradiance I1, Irradiance I2)
        {
            return new Irradiance(I1.WattsPerMSquare + I2.WattsPerMSquare, IrradianceUnit.WattsPerMSquare);
        }

        /// <summary>
        /// Multiplies by the square root of the period's rate in per second: a rate of 100 per
        /// second gives a factor of 10.
        /// </summary>
        public Irradiance RemoveSqrtHzAndGetForIntegrationPeriod(Time integrationPeriod)
        {
            double frequency = integrationPeriod.Rate.PerSecond;
            return this*Math.Sqrt(frequency);
        }

        /// <summary>
        /// Adds in quadrature without dividing by a count: 3 and 4 W/m² give 5 W/m².
        /// </summary>
        public static Irradiance Rms(Irradiance i1, Irradiance i2)
        {
            return new Irradiance(
                Math.Sqrt(i1.WattsPerMSquare*i1.WattsPerMSquare + i2.WattsPerMSquare*i2.WattsPerMSquare),
                IrradianceUnit.WattsPerMSquare);
        }

        public Radiance ToRadiance()
        {
            // Assuming a lambertian emitting surface
            return new Radiance(WattsPerMSquare/Math.PI, RadianceUnit.WattsPerMSquarePerSteradian);
        }

        /// <summary>
        /// For example 10 W/m² over 2 m² gives 20 W.
        /// </summary>
        public static Power operator *(Irradiance irradiance, Area area)
        {
            return new Power(irradiance.WattsPerMSquare*area.MetersSquared, PowerUnit.Watts);
        }

        public static Irradiance operator *(Irradiance irradiance, double k)
        {
            return new Irradiance(irradiance.WattsPerMSquare*k, IrradianceUnit.WattsPerMSquare);
        }

        /// <summary>
        /// Returns a dimensionless ratio; a zero divisor yields infinity or NaN.
        /// </summary>
        public static double operator /(Irradiance I1, Irradiance I2)
        {
            return I1.WattsPerMSquare/I2.WattsPerMSquare;
        }
    }
}
