/*
 * Represents mass per area in kilograms per square metre, the only unit, with subtraction and
 * scalar operators that stay in kg/m² and a product with Area that gives Mass.
 */
using SeltaVel.Core.Units;
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{

    public enum SectionalDensityUnit
    {
        /// <summary>
        /// kg/m^2
        /// </summary>
        KgPerMeterSquared
    }

    public struct SectionalDensity
    {
        [JsonProperty] public double KgPerMeterSquared { get; private set; }

        public SectionalDensity(double t, SectionalDensityUnit unit = SectionalDensityUnit.KgPerMeterSquared)
            : this()
        {
            switch (unit)
            {
                case SectionalDensityUnit.KgPerMeterSquared:
                    KgPerMeterSquared = t;
                    return;

                default:
                    new System.NotImplementedException("This sectional density unit is not supported");
                    break;
            }
        }

        public static SectionalDensity operator -(SectionalDensity a, SectionalDensity b)
        {
            // Subtraction and the scalar operators rely on the constructor's default unit, so the
            // kg/m² value passes through unchanged.
            return new SectionalDensity(a.KgPerMeterSquared - b.KgPerMeterSquared);
        }

        public static SectionalDensity operator *(SectionalDensity a, double b)
        {
            return new SectionalDensity(a.KgPerMeterSquared * b);
        }

        public static SectionalDensity operator /(SectionalDensity a, double b)
        {
            return new SectionalDensity(a.KgPerMeterSquared / b);
        }

        public static Mass operator *(SectionalDensity density, Area area)
        {
            // Mass from areal density times area, so 27 kg/m² over 2 m² passes 54 to Mass.
            return new Mass(density.KgPerMeterSquared * area.MetersSquared);
        }
    }
}
