/*
 * Holds specific volume in cubic centimetres per gram, ignoring the unit argument because only one
 * unit exists; OneOver returns density in g/cm³, so 0.5 cm³/g gives 2 g/cm³.
 */
using SeltaVel.Core.Units;
using UnityEngine;


namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Credit: https://www.thefreedictionary.com/list-of-units-of-measurement.htm
    /// </summary>
    public enum SpecificVolumeUnit
    {
        /// <summary>
        /// cubic centimetres per gram
        /// </summary>
        cM3PerGram,
    }

   
    public struct SpecificVolume
    {
        public double cM3PerGram { get; private set; }

        public SpecificVolume(double v, SpecificVolumeUnit unit) : this()
        {
            cM3PerGram = v;
        }

        public Density OneOver()
        {
            return new Density(1 / cM3PerGram, DensityUnit.gPerCM3);
        }
    }
}
