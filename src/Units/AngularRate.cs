/*
 * Represents a rotation rate stored as radians per second, with each constructor converting to
 * that base and deg/s, rpm and rps derived on read. Sign tests, min/max and scalar operators work
 * on this value, while cross-type operators connect it with Angle, Time, Rate and MomentOfInertia
 * to give Angle, Time, Rate or AngularMomentum. Some operators go through DegPerSecond and the
 * degree constructor, others stay in radians; only RadPerSecond is a JSON property.
 */
using SeltaVel.Core.Units;
using System;
using UnityEngine;
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Credit: https://www.thefreedictionary.com/list-of-units-of-measurement.htm
    /// </summary>
    public enum AngularRateUnit
    {
        DegPerSecond,
        RadPerSecond,
        Rpm,
        Rps,
    }

    public struct AngularRate
    {
        public static readonly AngularRate Zero = new AngularRate(0, AngularRateUnit.DegPerSecond);

        [JsonProperty] public double RadPerSecond { get; private set; }

        [JsonIgnore] public double DegPerSecond => (180 / Math.PI) * RadPerSecond;

        /// <summary>
        /// One revolution is 360°, so 2π rad/s reads as 360 °/s, 60 rpm and 1 rps.
        /// </summary>
        [JsonIgnore] public double Rpm => DegPerSecond / 360 * 60;

        [JsonIgnore] public double Rps => DegPerSecond / 360;

        public AngularRate(double a, AngularRateUnit unit)
            : this()
        {
            if (unit == AngularRateUnit.DegPerSecond)
            {
                RadPerSecond = a * Math.PI / 180;
            }
            else if (unit == AngularRateUnit.RadPerSecond)
            {
                RadPerSecond = a;
            }
            else if (unit == AngularRateUnit.Rpm)
            {
                // Revolutions per minute times 360° per revolution, divided by 60 s, then turned
                // into radians, so 60 rpm gives 2π rad/s.
                RadPerSecond = (Math.PI / 180) * (a*360) / 60;
            }
            else if (unit == AngularRateUnit.Rps)
            {
                RadPerSecond = a*2*Math.PI;
            }
        }

        public string Symbol => "ω";

        public override string ToString()
        {
            return $"{DegPerSecond:0.00}°/s";
        }

        [JsonIgnore]
        public bool IsPositiveOrZero
        {
            get { return RadPerSecond >= 0; }
        }

        [JsonIgnore]
        public bool IsPositive
        {
            get { return RadPerSecond > 0; }
        }

        [JsonIgnore]
        public bool IsNegative
        {
            get { return RadPerSecond < 0; }
        }

        [JsonIgnore]
        public bool NotZero
        {
            get { return RadPerSecond != 0; }
        }

        [JsonIgnore]
        public bool IsZero
        {
            get { return RadPerSecond == 0; }
        }

        public static AngularRate Max(AngularRate a, AngularRate b)
        {
            // On equal rates, or when either is NaN, Max returns b and Min returns a.
            return a.DegPerSecond > b.DegPerSecond ? a : b;
        }

        public static AngularRate Min(AngularRate a, AngularRate b)
        {
            return a.DegPerSecond > b.DegPerSecond ? b : a;
        }

        public static AngularRate operator *(AngularRate a, double multiple)
        {
            return new AngularRate(a.RadPerSecond * multiple, AngularRateUnit.RadPerSecond);
        }

        [JsonIgnore]
        public AngularRate Abs
        {
            get { return new AngularRate(Math.Abs(DegPerSecond), AngularRateUnit.DegPerSecond);}
        }

        public static double operator /(AngularRate a, AngularRate b)
        {
            return a.DegPerSecond / b.DegPerSecond;
        }

        public static AngularRate operator /(AngularRate a, double b)
        {
            return new AngularRate(a.DegPerSecond / b, AngularRateUnit.DegPerSecond);
        }

        public static Angle operator *(AngularRate rate, Time time)
        {
            // The angle swept over a duration, so 0.5 rad/s for 4 s gives 2 rad; the Time-first
            // overload delegates here.
            return new Angle(rate.RadPerSecond * time.Seconds, AngleUnit.Rad);
        }

        public static Angle operator *(Time time, AngularRate rate)
        {
            return rate*time;
        }

        public static AngularRate operator +(AngularRate a, AngularRate b)
        {
            return new AngularRate(a.DegPerSecond + b.DegPerSecond, AngularRateUnit.DegPerSecond);
        }

        /// <summary>
        /// Time needed to sweep an angle, computed in degrees, so 90° at 30 °/s takes 3 s.
        /// </summary>
        public static Time operator /(Angle a, AngularRate b)
        {
            return new Time(a.Deg / b.DegPerSecond, TimeUnit.Seconds);
        }

        /// <summary>
        /// How many times per second the given angle is covered, so 90 °/s over 45° gives 2 per
        /// second.
        /// </summary>
        public static Rate operator /(AngularRate a, Angle b)
        {
            return new Rate(a.DegPerSecond / b.Deg, RateUnit.PerSecond);
        }

        public static AngularMomentum operator *(MomentOfInertia moment, AngularRate rate)
        {
            // Angular momentum L = Iω in N·m·s, so 2 kg·m² at 3 rad/s gives 6 N·m·s.
            return new AngularMomentum(moment.KgMSquared * rate.RadPerSecond, AngularMomentumUnit.Nms);
        }

        public static AngularMomentum operator *(AngularRate rate, MomentOfInertia moment)
        {
            return new AngularMomentum(moment.KgMSquared * rate.RadPerSecond, AngularMomentumUnit.Nms);
        }
    }
}
