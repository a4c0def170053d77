/*
 * Stores a single J/m³ figure and multiplies it with a Volume, in either order, to give an Energy
 * in joules.
 */
using SeltaVel.Core.JsonPlus.Converters;

namespace SeltaVel.Core.Units
{
    using UnityEngine;
    using Newtonsoft.Json;

    [JsonConverter(typeof(OneDoubleJsonConverter))]
    public struct EnergyPerVolume : IOneDoubleToSave
    {
        /// <summary>
        /// Exposes JPerM3 as the single double required by IOneDoubleToSave, and the setter writes
        /// straight back into JPerM3.
        /// </summary>
        public double OurDoubleToSave
        {
            get => JPerM3;
            set => JPerM3 = value;
        }

        public double JPerM3 { get; private set; }
        public EnergyPerVolume(double energy, EnergyPerVolumeUnit unit = EnergyPerVolumeUnit.JPerM3) : this()
        {
            // Only JPerM3 is handled, so any other unit value leaves the field at zero from :
            // this().
            switch (unit)
            {
                case EnergyPerVolumeUnit.JPerM3:
                    JPerM3 = energy; break;
            }
        }

        public static Energy operator *(EnergyPerVolume energyPerVolume, Volume volume)
        {
            return new Energy(volume.M3 * energyPerVolume.JPerM3, EnergyUnit.Joules);
        }

        public static Energy operator *(Volume volume, EnergyPerVolume energyPerVolume)
        {
            // Delegates to the other overload so that both operand orders give the same result.
            return energyPerVolume * volume;
        }
    }
}
