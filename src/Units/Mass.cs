/*
 * Stores a mass in kilograms and converts it to micrograms, milligrams, grams, pounds, tonnes and
 * a UnitySimulationMass value scaled by PhysicsConstants.UniversalForceScaleFactor. The kilogram
 * value is also exposed through IOneDoubleToSave for the converter named on the type. Operators
 * combine masses with scalars, with each other and with other unit types to produce
 * MassPerPressure, Volume, SectionalDensity, MomentOfInertia, Area and Density.
 */
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Help;

namespace SeltaVel.Core.Units
{
    using System;
    using Newtonsoft.Json;

    [JsonConverter(typeof(OneDoubleJsonConverter))]
    public struct Mass : IOneDoubleToSave
    {
        public double OurDoubleToSave
        {
            get => Kg;
            set => Kg = value;
        }

        [JsonProperty]
        /// <summary>
        /// The fundamental variable.
        /// </summary>
        public double Kg { get; private set; }

        public double ug => Kg * 1000000000;

        public double mg => Kg * 1000000;

        public double g => Kg * 1000;

        /// <summary>
        /// Uses 2.204 pounds per kilogram, and the constructor divides by the same factor, so a
        /// pound value round-trips.
        /// </summary>
        public double Pounds => Kg * 2.204;

        /// <summary>
        /// Needs to be positive (Seems to calculate wrong if is zero).
        /// </summary>
        public double UnitySimulationMass => Math.Max(0.0001,Kg * PhysicsConstants.UniversalForceScaleFactor);

        public double Tonnes => Kg * 0.001;
        
        /// <summary>
        /// Sets Kg directly; a bare number resolves here rather than to the constructor with an
        /// optional unit.
        /// </summary>
        public Mass(double massKg) {
            Kg = massKg;
        }

        /// <summary>
        /// Instantiate mass in appropriate unit.
        /// </summary>
        public Mass(double t, MassUnit unit = MassUnit.Kg) : this() {
            switch (unit)
            {
                case MassUnit.Kg:
                    Kg = t;
                    break;
                case MassUnit.ug:
                    Kg = t / 1000000000;
                    break;
                case MassUnit.mg:
                    Kg = t / 1000000;
                    break;
                case MassUnit.g:
                    Kg = t / 1000;
                    break;
                case MassUnit.Pound:
                    Kg = t / 2.204;
                    break;
                case MassUnit.UnitySimulationMass:
                    // Reverses UnitySimulationMass by dividing out the scale factor. The read side
                    // clamps to at least 0.0001, so a stored zero or negative mass does not
                    // round-trip through this unit.
                    Kg = t / PhysicsConstants.UniversalForceScaleFactor;
                    break;
                case MassUnit.Tonnes:
                    // One tonne is 1000 kg, which matches Tonnes multiplying by 0.001.
                    Kg = t * 1000;
                    break;
                default:
                    Exception exception = new NotImplementedException("This mass unit is not supported");
                    break;
            }
        }

        public static readonly Mass Zero = new Mass(0);

        /// <summary>
        /// Format in appropriate units.
        /// </summary>
        public override string ToString() {

            // The thresholds are strict: 2 kg prints in Kg, and 0.0005 kg has g = 0.5 so it prints
            // "0.5grams". Anything at or below 0.000001 kg, including zero and negatives, prints
            // in micrograms.
            if (Kg > 0.001) {
                return $"{Kg}Kg";
            }

            if (g > 0.001) {
                return $"{g}grams";
            }

            return $"{ug}micrograms";
        }

        public static Mass Max(Mass a, Mass b) {

            // Returns b when the two masses are equal; Min below does the same.
            if (a.Kg > b.Kg) {
                return a;
            }

            return b;
        }

        public static Mass Min(Mass a, Mass b) {

            if (a.Kg < b.Kg) {
                return a;
            }

            return b;
        }

        public bool IsPositive => Kg > 0;

        /// <summary>
        /// Clamps negative masses to zero and keeps positive ones as they are.
        /// </summary>
        public Mass NoLowerThanZero => new Mass(Math.Max(0, Kg));

        public bool IsZero => Kg == 0;
        
        #region Operator Overload

        public static Mass operator *(Mass a, double b) {
            return new Mass(a.Kg * b, MassUnit.Kg);
        }
        
        public static Mass operator /(Mass a, double b) {
            // Multiplies by the reciprocal, so dividing by 0 gives an infinite or NaN mass rather
            // than an exception.
            return a * (1.0 / b);
        }
        
        public static Mass operator *(double b, Mass a) {
            return new Mass(a.Kg * b, MassUnit.Kg);
        }
        
        public static Mass operator +(Mass a, Mass b) {
            return new Mass(a.Kg + b.Kg, MassUnit.Kg);
        }

        public static Mass operator -(Mass a, Mass b) {
            return new Mass(a.Kg - b.Kg, MassUnit.Kg);
        }

        public static double operator /(Mass a, Mass b) {
            return a.Kg / b.Kg;
        }

        public static bool operator >(Mass a, Mass b) {
            return a.Kg > b.Kg;
        }

        public static bool operator <(Mass a, Mass b) {
            return a.Kg < b.Kg;
        }
        

        public static MassPerPressure operator *(Mass a, PerPressure b) {
            // Works in grams and per-Torr, and narrows the product to float before building the
            // MassPerPressure.
            return new MassPerPressure((float) (a.g * b.PerTorr), MassPerPressureUnit.gPerTorr);
        }

        public static Volume operator /(Mass mass, Density density) {
            return new Volume(mass.Kg / density.KgPerMeterCubed, VolumeUnit.M3);
        }
        
        public static SectionalDensity operator /(Mass mass, Area area) {
            return new SectionalDensity(mass.Kg / area.MetersSquared, SectionalDensityUnit.KgPerMeterSquared);
        }

        public static MomentOfInertia operator *(Mass mass, Area length) {
            // Multiplies kilograms by square metres to give kg·m².
            return new MomentOfInertia(mass.Kg * length.MetersSquared, MomentOfInertiaUnit.KgMSquared);
        }
        public static Area operator /(Mass mass, SectionalDensity sd)
        {
            return new Area(mass.Kg / sd.KgPerMeterSquared,AreaUnit.MetersSquared);
        }
        #endregion


        public static Density operator /(Mass mass, Volume volume) {
            
            // Returns Density.Zero for a zero volume instead of dividing by it.
            if (volume.IsZero) {
                return Density.Zero;
            }
            return new Density(mass.Kg / volume.M3, DensityUnit.KgPerMeterCubed);
        }
    }
}
