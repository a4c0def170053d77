/*
 * Holds an angle per length in arc-minutes per millimetre, ignoring the unit argument because only
 * one unit exists; multiplying by a Length gives an Angle, so 2 ArcMin/mm × 3 mm = 6 arc-minutes.
 */
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Credit: https://www.thefreedictionary.com/list-of-units-of-measurement.htm
    /// </summary>
    public enum AnglePerLengthUnit
    {
        ArcMinPerMm,
    }

    public struct AnglePerLength
    {
        public double ArcMinPerMm { get; private set; }

        public AnglePerLength(double d, AnglePerLengthUnit unit)
            : this()
        {
            ArcMinPerMm = d;
        }

        public static Angle operator *(AnglePerLength a, Length b)
        {
            return new Angle(a.ArcMinPerMm * b.Mm, AngleUnit.ArcMin);
        }
    }
}
