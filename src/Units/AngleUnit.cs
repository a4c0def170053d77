/*
 * Angle units, with radians at zero, then degrees, arc minutes and mils among others.
 */
namespace SeltaVel.Core.Units
{
    public enum AngleUnit
    {
        Rad,
        Deg,
        mRad,
        ArcMin,
        uRad, // Micro Radian
        Revolutions,
        Mils
    }
}
