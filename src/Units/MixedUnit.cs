/*
 * Wraps a single float with no fixed unit, which Mass reads as kilograms. Sums, differences and
 * scaling return new values, dividing two gives a plain float ratio, and NoLessThanZero clamps
 * below at zero, so -2 becomes 0 while 3 stays 3.
 */
namespace SeltaVel.Core.Units
{
    //A Mixed Unit is designed for sums for which the units are compatible.
    public struct MixedUnit
    {
        public float Unit { get; private set; }

        public Mass Mass
        {
            get { return new Mass(Unit, MassUnit.Kg); }
        }

        public MixedUnit(float unit)
        {
            Unit = unit;
        }

        public static MixedUnit operator *(MixedUnit U, float f)
        {
            return new MixedUnit(U.Unit*f);
        }

        public static MixedUnit operator +(MixedUnit U, MixedUnit U2)
        {
            return new MixedUnit(U.Unit + U2.Unit);
        }

        public static MixedUnit operator -(MixedUnit U, MixedUnit U2)
        {
            return new MixedUnit(U.Unit - U2.Unit);
        }
        public static float operator /(MixedUnit U, MixedUnit U2)
        {
            return U.Unit / U2.Unit;
        }

        public MixedUnit NoLessThanZero
        {
            get { return new MixedUnit(System.Math.Max(0,Unit)); }
        }
    }
}
