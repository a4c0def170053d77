/*
 * Represents a spatial frequency stored in cycles per metre, converting from cycles per
 * millimetre; multiplying by a Length counts the cycles over that length, and GetAngular hands the
 * conversion to FrequencyConversions.
 */
using System;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Credit: https://www.thefreedictionary.com/list-of-units-of-measurement.htm
    /// </summary>
    public enum SpatialFrequencyUnit
    {
        CyPerMetre,
        CyPerMm,
    }

    /// <summary>
    /// Frequency is Distance^-1, based on real units
    /// </summary>
    public struct SpatialFrequency
    {
        public double CyPerMetre { get; private set; }
        public double CyPerMm => CyPerMetre / 1000;

        public SpatialFrequency(double frequency, SpatialFrequencyUnit unit) : this()
        {
            switch (unit)
            {
                case SpatialFrequencyUnit.CyPerMetre:
                    CyPerMetre = frequency;
                    break;
                case SpatialFrequencyUnit.CyPerMm:
                    // 5 cy/mm is stored as 5000 cy/m; across 0.002 m that gives 10 cycles.
                    CyPerMetre = frequency * 1000;
                    break;
                default:
                    new System.NotImplementedException("Frequency unit not implemented");
                    break;
            }
        }

        public static Cycles operator *(SpatialFrequency f, Length w)
        {
            return new Cycles(f.CyPerMetre * w.Meters);
        }

        public Frequency GetAngular(Length focalLength)
        {
            // Passes this value and the focal length to FrequencyConversions.SpatialToAngular,
            // which produces the angular frequency.
            return FrequencyConversions.SpatialToAngular(this, focalLength);
        }
    }
}
