/*
 * Represents a temperature gradient stored in kelvin per kilometre, converting from kelvin per
 * metre by × 1000; multiplying by a Length gives the temperature change across that distance.
 */
using SeltaVel.Core.Units;
using UnityEngine;

namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Credit: https://www.thefreedictionary.com/list-of-units-of-measurement.htm
    /// </summary>
    public enum TemperatureGradientUnit
    {
        /// <summary>
        /// Kelvin per kilometer
        /// </summary>
        KelvinPerKm,

        /// <summary>
        /// Kelvin per metre
        /// </summary>
        KelvinPerMetre
    }

    public struct TemperatureGradient
    {
        public double KelvinPerKm { get; private set; }

        public double KelvinPerMetre
        {
            get { return KelvinPerKm * 0.001; }
        }

        public TemperatureGradient(double temperature, TemperatureGradientUnit u) : this()
        {
            if (u == TemperatureGradientUnit.KelvinPerKm)
            {
                KelvinPerKm = temperature;
            }
            else if (u == TemperatureGradientUnit.KelvinPerMetre)
            {
                KelvinPerKm = temperature * 1000;
            }
        }

        public static Temperature operator *(TemperatureGradient tg, Length l)
        {
            // Kelvin per km times kilometres, so 6.5 K/km over 2 km gives a Temperature of 13 K,
            // expressed as a kelvin value.
            return new Temperature(tg.KelvinPerKm * l.Km, TemperatureUnit.Kelvin);
        }
    }
}
