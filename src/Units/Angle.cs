/*
 * Represents a plane angle as one radian value, converting every supported unit to radians on
 * construction and deriving every other unit from it on read. Operators combine angles with each
 * other, with scalars, and with Length, Rate, Time and Frequency to yield Length, AngularRate,
 * SolidAngle, Cycles or Frequency. Many operators read Deg and rebuild through the degree
 * constructor, so their results pass through a radian–degree round trip. Only Rad is saved, both
 * as the JSON property and through OurDoubleToSave, so the derived unit views are recomputed after
 * loading.
 */
using SeltaVel.Core.JsonPlus.Converters;
using UnityEngine;
using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Credit: https://www.thefreedictionary.com/list-of-units-of-measurement.htm
    /// </summary>
    public enum AngleUnit
    {
        Deg,
        Rad,
        Revolutions,
        mRad,
        uRad,
        Mils,
        ArcMin,
    }

    public struct Angle : IOneDoubleToSave
    {
        /// <summary>
        /// Built through the degree constructor, so Pi.Rad is 180·π/180 and TwoPi.Rad is 360·π/180,
        /// matching Math.PI and 2·Math.PI up to floating-point rounding.
        /// </summary>
        [JsonIgnore] public static Angle Pi = new Angle(180f, AngleUnit.Deg);
        [JsonIgnore] public static Angle TwoPi = new Angle(360, AngleUnit.Deg);

        public static Angle Zero => new Angle(0, AngleUnit.Deg);

        /// <summary>
        /// Radians is the basis
        /// </summary>
        [JsonProperty] public double Rad { get; private set; }

        /// <summary>
        /// Each view is computed from Rad on every read; for Rad = π/2 this gives Deg 90, ArcMin
        /// 5400, Mils 1600 and Revolutions 0.25.
        /// </summary>
        [JsonIgnore] public double Deg => Rad * 180 / Math.PI;
        [JsonIgnore] public double mRad => Rad * 1000;
        [JsonIgnore] public double uRad => Rad * 1e6;
        [JsonIgnore] public double ArcMin => Deg * 60;

        [JsonIgnore] public float FDeg => (float) Deg;

        [JsonIgnore] public double Mils => Deg * 6400 / 360;

        [JsonIgnore] public double Revolutions => Deg / 360;

        /// <summary>
        /// The full angle an extent spans when seen from a range is twice the arctangent of half
        /// the extent over the range, so extent 2 m at range 1 m gives 2·atan(1) = 90°.
        /// </summary>
        public Angle(Length extent, Length range) : this(2 * Math.Atan(extent / 2 / range), AngleUnit.Rad)
        {
        }

        /// <summary>
        /// Angles above one degree get two decimals and all others three, so 45.678° prints as
        /// 45.68°, 0.5° as 0.500°, and a negative angle such as -30° as -30.000°.
        /// </summary>
        public override string ToString()
        {
            if (Deg > 1) return $"{Deg:0.00}°";
            return $"{Deg:0.000}°";
        }

        /// <summary>
        /// Chaining to this() zero-fills the struct so Rad is definitely assigned; each of the
        /// seven AngleUnit values has a branch that overwrites it, and a value outside those
        /// branches leaves Rad at 0.
        /// </summary>
        public Angle(double a, AngleUnit unit)
            : this()
        {
            if (unit == AngleUnit.Deg)
            {
                Rad = a * Math.PI / 180;
            }
            else if (unit == AngleUnit.mRad)
            {
                Rad = a / 1000f;
            }
            else if (unit == AngleUnit.uRad)
            {
                Rad = a / 1e6;
            }
            else if (unit == AngleUnit.Rad)
            {
                Rad = a;
            }
            else if (unit == AngleUnit.ArcMin)
            {
                Rad = ((a / 60) * Math.PI) / 180;
            }
            else if (unit == AngleUnit.Revolutions)
            {
                Rad = a * 2 * Math.PI;
            }
            else if (unit == AngleUnit.Mils)
            {
                // A full turn is 6400 mils here, so 1600 mils gives (1600/6400)·2π = π/2.
                Rad = ((a / 6400) * 2) * Math.PI;
            }
        }

        [JsonIgnore]
        public Angle absolute
        {
            get { return new Angle(Math.Abs(Deg), AngleUnit.Deg); }
        }

        [JsonIgnore]
        public Angle minus360
        {
            get { return new Angle(Deg -360, AngleUnit.Deg); }
        }

        [JsonIgnore]
        public Angle plus360
        {
            get { return new Angle(Deg + 360, AngleUnit.Deg); }
        }

        [JsonIgnore]
        public Angle squared
        {
            get { return new Angle(Deg * Deg, AngleUnit.Deg); }
        }

        [JsonIgnore]
        public Angle Minus180To180
        {
            get
            {
                // Copies the angle, then steps it by 360° until it lies in [-180, 180], keeping
                // both endpoints; 550° becomes 190° and then -170°, and the number of steps grows
                // with the size of the input.
                var ret = new Angle(Deg, AngleUnit.Deg);
                while (true)
                {
                    if (ret.Deg > 180)
                        ret = ret.minus360;
                    else if (ret.Deg < -180)
                        ret = ret.plus360;
                    else
                        return ret;
                }

            }
        }

        public static Angle SubtendedAngle(Length objectWidth, Length distance)
        {
            var hObject = objectWidth * 0.5;
            return new Angle(2.0 * Math.Atan(hObject / distance), AngleUnit.Rad);
        }

        //For geting the minimim angle of angles
        public static Angle Min(Angle a, Angle b)
        {
            return new Angle(Math.Min(a.Deg, b.Deg), AngleUnit.Deg);
        }

        public static Angle Acos(double d)
        {
            return new Angle(Math.Acos(d), AngleUnit.Rad);
        }

        public static Angle Asin(double d)
        {
            return new Angle(Math.Asin(d), AngleUnit.Rad);
        }

        public static Angle Atan(double d)
        {
            return new Angle(Math.Atan(d), AngleUnit.Rad);
        }

        /// <summary>
        /// Clamps the rotation always between [min] and [max]
        /// </summary>
        /// <param name="min">lower limit</param>
        /// <param name="max">greater limit</param>
        public Angle ClampDegrees(double min, double max)
        {
            // Bounds are in degrees and min is tested first, so with min 10 and max 5 an angle of
            // 3° returns 10° while 20° returns 5°.
            var deg = Deg;

            if (deg < min)
                deg = min;
            else if (deg > max)
                deg = max;

            return new Angle(deg, AngleUnit.Deg);
        }

        /// <summary>
        /// Gives square degrees, unlike the Angle × Angle operator, which gives square radians.
        /// </summary>
        public SolidAngle Squared()
        {
            return new SolidAngle(Deg * Deg, SolidAngleUnit.DegSquared);
        }

        public static Angle operator *(Angle a, double multiple)
        {
            return new Angle(a.Rad * multiple, AngleUnit.Rad);
        }

        public static AngularRate operator *(Angle a, Rate multiple)
        {
            return new AngularRate(a.Rad * multiple.PerSecond, AngularRateUnit.RadPerSecond);
        }

        public double Cos => Math.Cos(Rad);

        public double Sin => Math.Sin(Rad);

        public static double operator /(Angle a, Angle b)
        {
            return a.Deg / b.Deg;
        }

        public static Angle operator /(Angle a, double b)
        {
            return new Angle(a.Deg / b, AngleUnit.Deg);
        }

        public static Angle operator +(Angle a, Angle b)
        {
            return new Angle(a.Deg + b.Deg, AngleUnit.Deg);
        }

        public static Angle operator -(Angle a, Angle b)
        {
            return new Angle(a.Deg - b.Deg, AngleUnit.Deg);
        }

        public static bool operator <(Angle a, Angle b)
        {
            return (a.Deg < b.Deg);
        }

        public static bool operator >(Angle a, Angle b)
        {
            return (a.Deg > b.Deg);
        }

        public static Angle operator *(double f, Angle a)
        {
            return new Angle(a.Deg * f, AngleUnit.Deg);
        }

        public static AngularRate operator /(Angle a, Time t)
        {
            return new AngularRate(a.Rad / t.Seconds, AngularRateUnit.RadPerSecond);
        }

        public static Angle operator -(Angle a)
        {
            return new Angle(-a.Deg, AngleUnit.Deg);
        }

        public static Cycles operator *(Frequency F, Angle A)
        {
            // Declared here because one operand is an Angle: degrees times cycles per degree give
            // a cycle count, so 2 cy/deg × 10° = 20 cycles.
            return new Cycles(A.Deg * F.CyPerDeg);
        }

        public static Frequency operator /(double d, Angle A)
        {
            return new Frequency(d / A.Deg, FrequencyUnit.CyPerDeg);
        }

        public static SolidAngle operator *(Angle a, Angle b)
        {
            return new SolidAngle(a.Rad * b.Rad, SolidAngleUnit.RadSquared);
        }

        public static Length operator *(Length a, Angle b)
        {
            // Arc length is the radius in metres times the angle in radians, so 10 m × 0.1 rad = 1
            // m; the reversed operand order below gives the same value.
            return new Length(a.Meters * b.Rad, LengthUnit.Meters);
        }

        public static Length operator *(Angle b, Length a)
        {
            return new Length(a.Meters * b.Rad, LengthUnit.Meters);
        }

        public static Angle MoveTowards(Angle angleNow, Angle angleToAimFor, double changeInDegrees)
        {
            // Unity's MoveTowardsAngle works in float degrees, goes the shorter way round the
            // circle and steps at most changeInDegrees, so from 358° toward 10° with a 5° step it
            // returns 363°; the result is not reduced to [0, 360).
            var moveTowardsAngle = Mathf.MoveTowardsAngle((float)angleNow.Deg, (float)angleToAimFor.Deg, (float)changeInDegrees);
            return new Angle(moveTowardsAngle, AngleUnit.Deg);
        }

        public static bool operator <=(Angle a, Angle b)
        {
            return (a.Deg <= b.Deg);
        }

        public static bool operator >=(Angle a, Angle b)
        {
            return (a.Deg >= b.Deg);
        }

        public double OurDoubleToSave
        {
            // Reads and writes the radian value directly, so a saved angle loads back with no unit
            // conversion.
            get { return Rad; }
            set { Rad = value; }
        }
    }
}
