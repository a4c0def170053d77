/*
 * Represents density stored in kilograms per cubic metre, with the constructor converting from the
 * supported units and getters deriving them back. Operators combine it with scalars, with Volume
 * to give Mass and with a thickness Length to give SectionalDensity, and OneOver turns it into
 * SpecificVolume. It is saved as its one kg/m³ value through OneDoubleJsonConverter.
 */
using SeltaVel.Core.JsonPlus.Converters;
using UnityEngine;
using SeltaVel.Core.Units;
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Credit: https://www.thefreedictionary.com/list-of-units-of-measurement.htm
    /// </summary>
    public enum DensityUnit
    {
        /// <summary>
        /// kilograms per metre cubed
        /// </summary>
        KgPerMeterCubed,

        /// <summary>
        /// micrograms per cubic centimetre
        /// </summary>
        ugPerCM3,

        /// <summary>
        /// grams per cubic centimetre/ millilitre/ gram per cubic millimetre
        /// </summary>
        gPerCM3,

        gPerMeterCubed,
    }

    /// <summary>
    /// Mass per volume
    /// Can only be added, subtracted or multiplied by scalars
    /// </summary>
    [JsonConverter(typeof(OneDoubleJsonConverter))]
    public struct Density : IOneDoubleToSave
    {
        public static readonly Density Zero = new Density(0, DensityUnit.KgPerMeterCubed);


        public double OurDoubleToSave
        {
            get { return KgPerMeterCubed; }
            set { KgPerMeterCubed = value; }
        }

        [JsonProperty] public double KgPerMeterCubed { get; private set; }
        
        /// <summary>
        /// µg/cm³ is kg/m³ × 1e9 / 1e6, which is × 1000; the g/cm³ view below divides by 1000, so
        /// 1000 kg/m³ is 1 g/cm³.
        /// </summary>
        [JsonIgnore] public double ugPerCM3 => KgPerMeterCubed * 1000000000 / 1000000;

        [JsonIgnore] public double gPerCM3 => KgPerMeterCubed  * 1000 / 1000000;

        [JsonIgnore] public double gPerMeterCubed => KgPerMeterCubed * 1000; 

        public Density(double t, DensityUnit unit = DensityUnit.KgPerMeterCubed)
            : this()
        {
            switch (unit)
            {
                case DensityUnit.KgPerMeterCubed:
                    KgPerMeterCubed = t;
                    break;
                case DensityUnit.ugPerCM3:
                    // Inverse of the getters: 1 g/cm³ becomes (1/1000)·1e6 = 1000 kg/m³.
                    KgPerMeterCubed = (t / 1000000000.0) * 1000000;
                    break;
                case DensityUnit.gPerCM3:
                    KgPerMeterCubed = (t / 1000.0) * 1000000;
                    break;
                case DensityUnit.gPerMeterCubed:
                    KgPerMeterCubed = (t / 1000.0);
                    break;
                default:
                    new System.NotImplementedException("This density unit is not supported");
                    break;
            }
        }

        public static Density operator -(Density a, Density b)
        {
            return new Density(a.KgPerMeterCubed - b.KgPerMeterCubed);
        }

        public static Density operator *(Density a, double b)
        {
            return new Density(a.KgPerMeterCubed * b);
        }

        public static Mass operator* (Density density, Volume volume)
        {
            // Mass from density times volume, so 1000 kg/m³ × 0.002 m³ passes 2 to Mass.
            return new Mass(density.KgPerMeterCubed * volume.M3);
        }

        public static Density operator /(Density d, double k)
        {
            return new Density(d.KgPerMeterCubed/k);
        }

        public SpecificVolume OneOver()
        {
            // Reciprocal taken through g/cm³: 1000 kg/m³ is 1 g/cm³ and so 1 cm³/g; zero density
            // gives an infinite result.
            return new SpecificVolume(1 / gPerCM3, SpecificVolumeUnit.cM3PerGram);
        }

        public static SectionalDensity operator *(Density density, Length thickness)
        {
            // Mass per area of a slab, so 2700 kg/m³ × 0.01 m = 27 kg/m².
            return new SectionalDensity(density.KgPerMeterCubed * thickness.Meters);
        }

        public static double operator /(Density a, Density b)
        {
            return a.KgPerMeterCubed / b.KgPerMeterCubed;
        }
    }
}
