/*
 * Represents torque in newton-metres, the only unit, with a public setter on the stored value.
 * Addition and scalar operators stay in N·m, dividing by a MomentOfInertia gives angular
 * acceleration, and multiplying by Time gives angular momentum.
 */
using UnityEngine;
using SeltaVel.Core.Units;
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Credit: https://www.thefreedictionary.com/list-of-units-of-measurement.htm
    /// </summary>
    public enum TorqueUnit
    {
        NewtonMetres,
    }

    public struct Torque
    {
        /// <summary>
        /// N.m
        /// </summary>
        [JsonProperty] public double NewtonMetres { get; set; }

        public Torque(double time, TorqueUnit unit) : this()
        {
            switch (unit)
            {
                case TorqueUnit.NewtonMetres:
                    NewtonMetres = time;
                    return;
            }

            new System.NotSupportedException("Torque unit not yet supported");
        }

        public static string Symbol => "𝜏 [Nm]";

        public override string ToString()
        {
            // Shows up to three decimals without trailing zeros, so 1.23456 prints as 1.235Nm and
            // 0 as 0Nm.
            return $"{NewtonMetres:#0.###}Nm";
        }

        public static Torque operator +(Torque a, Torque b)
        {
            return new Torque(a.NewtonMetres + b.NewtonMetres, TorqueUnit.NewtonMetres);
        }

        public static Torque operator *(Torque a, double k)
        {
            return new Torque(a.NewtonMetres * k, TorqueUnit.NewtonMetres);
        }

        public static Torque operator /(Torque a, double k)
        {
            return new Torque(a.NewtonMetres / k, TorqueUnit.NewtonMetres);
        }

        public static AngularAcceleration operator /(Torque a, MomentOfInertia moment)
        {
            return new AngularAcceleration(a.NewtonMetres / moment.KgMSquared, AngularAccelerationUnit.RadPerSecondPerSecond);
        }

        public static AngularMomentum operator *(Torque a, Time t)
        {
            // Angular impulse, so 6 N·m for 0.5 s gives 3 N·m·s.
            return new AngularMomentum(a.NewtonMetres*t.Seconds, AngularMomentumUnit.Nms);
        }

        public static bool operator <=(Torque a, Torque b)
        {
            // Only the non-strict comparisons are defined for Torque.
            return a.NewtonMetres <= b.NewtonMetres;
        }

        public static bool operator >=(Torque a, Torque b)
        {
            return a.NewtonMetres >= b.NewtonMetres;
        }
    }
}
