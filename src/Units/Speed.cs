/*
 * A speed held as a magnitude in metres per second plus a separate Direction vector. Constructors
 * that take only a number do not set Direction, and a zero Direction marks a directionless speed.
 * Addition picks scalar or vector combination depending on which operands carry a direction.
 * Products with Time and Mass, and division by Time, turn a Speed into a Length, a Momentum or an
 * Acceleration.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.Units
{
    public struct Speed
    {
        [JsonProperty]
        public double MetresPerSecond { get; private set; }
        [JsonProperty]
        public Vector3 Direction { get; private set; }

        /// <summary>
        /// Knots and feet per second use the same factors, 0.514444 and 3.28, in both directions.
        /// For example, 10 knots is stored as 5.14444 m/s and reads back as 10.
        /// </summary>
        [JsonIgnore]
        public double Knots => MetresPerSecond / 0.514444;
        [JsonIgnore]
        public double FeetPerSecond => MetresPerSecond * 3.28;
        [JsonIgnore]
        public double KmPerSecond => MetresPerSecond / 1000;
        [JsonIgnore]
        public Vector3 UnityVector => Direction * (float)MetresPerSecond;

        [JsonIgnore]
        public float FMetresPerSecond => (float)MetresPerSecond;

        [JsonIgnore]
        public bool IsZero => MetresPerSecond == 0;

        /// <summary>
        /// Zero has no direction, so adding it to anything returns the other operand through the
        /// IsZero shortcut.
        /// </summary>
        public static readonly Speed Zero = new Speed(0, SpeedUnit.MetresPerSecond, Vector3.zero);

        public Speed(double t, SpeedUnit unit = SpeedUnit.MetresPerSecond)
        {
            switch (unit)
            {
                case SpeedUnit.MetresPerSecond:
                    MetresPerSecond = t;
                    break;
                case SpeedUnit.Knots:
                    MetresPerSecond = t * 0.514444;
                    break;
                case SpeedUnit.FeetPerSecond:
                    MetresPerSecond = t / 3.28;
                    break;
                case SpeedUnit.KmPerSecond:
                    MetresPerSecond = t * 1000;
                    break;
                default:
                    new NotImplementedException("This speed unit is not supported");
                    break;
            }
        }

        /// <summary>
        /// Splits a Unity vector into its length and unit direction; Unity normalizes a near-zero
        /// vector to zero, which gives a directionless zero speed.
        /// </summary>
        public Speed(Vector3 unityVector)
        {
            MetresPerSecond = unityVector.magnitude;
            Direction = unityVector.normalized;
        }

        public Speed(double t, SpeedUnit unit, Vector3 direction) : this(t, unit)
        {
            Direction = direction;
        }

        public Speed SetDirection(Vector3 direction)
        {
            return new Speed(MetresPerSecond, SpeedUnit.MetresPerSecond, direction);
        }

        /// <summary>
        /// The Length keeps this speed's direction, so a directed speed produces a directed
        /// displacement.
        /// </summary>
        public static Length operator *(Speed s, Time t)
        {
            return new Length(s.MetresPerSecond * t.Seconds, LengthUnit.Meters, s.Direction);

        }

        public static Length operator *(Time t, Speed s)
        {
            return s * t;

        }

        public static Speed operator *(Speed s, double k)
        {
            return new Speed(s.MetresPerSecond * k, SpeedUnit.MetresPerSecond, s.Direction);
        }

        public static Speed operator /(Speed s, double k)
        {
            return s * (1 / k);
        }


        public static double operator /(Speed s1, Speed s2)
        {
            return s1.MetresPerSecond / s2.MetresPerSecond;
        }

        public static Speed operator +(Speed speedOne, Speed speedTwo)
        {
            //if one of the speeds is zero, just return the other, it avoids the vectors going to zero...
            if (speedOne.IsZero)
                return speedTwo;

            if (speedTwo.IsZero)
                return speedOne;

            // The squared lengths are only tested against zero, to see which operands have a
            // direction. When just one does, the magnitudes add as scalars and the result takes
            // that direction: 2 m/s with none plus 3 m/s along x gives 5 m/s along x.
            float mag1 = speedOne.Direction.sqrMagnitude;
            float mag2 = speedTwo.Direction.sqrMagnitude;

            //if both have no direction, just treat them as scalars
            if (mag1 == 0 && mag2 == 0)
                return new Speed(speedOne.MetresPerSecond + speedTwo.MetresPerSecond, SpeedUnit.MetresPerSecond);

            //if both have directions combine the vectors
            if (mag1 != 0 && mag2 != 0)
            {
                // When both are directed, velocity vectors are rebuilt and summed: 3 m/s along x
                // plus 4 m/s along y gives 5 m/s toward (0.6, 0.8, 0).
                Vector3 velocity = (speedOne.Direction * (float)speedOne.MetresPerSecond) + (speedTwo.Direction * (float)speedTwo.MetresPerSecond);

                float magnitude = velocity.magnitude;
                velocity = velocity.normalized;

                return new Speed(magnitude, SpeedUnit.MetresPerSecond, velocity);
            }

            //one has a direction, one doesn't
            return new Speed(speedOne.MetresPerSecond + speedTwo.MetresPerSecond, SpeedUnit.MetresPerSecond, mag1 == 0 ? speedTwo.Direction : speedOne.Direction);
        }

        public static Speed operator -(Speed speedOne, Speed speedTwo)
        {
            // The subtracted speed is negated as a bare magnitude with no direction, so the result
            // goes through the scalar or single-direction branch of + rather than vector
            // subtraction.
            return speedOne + (new Speed(-speedTwo.MetresPerSecond, SpeedUnit.MetresPerSecond));
        }

        /// <summary>
        /// Momentum and Acceleration are built from the magnitude alone; Direction is not carried
        /// over.
        /// </summary>
        public static Momentum operator *(Speed speed, Mass mass)
        {
            return new Momentum(speed.MetresPerSecond * mass.Kg, MomentumUnit.KgMPerSecond);
        }
        public static Momentum operator *(Mass mass, Speed speed)
        {
            return new Momentum(mass.Kg * speed.MetresPerSecond, MomentumUnit.KgMPerSecond);
        }

        public static Acceleration operator /(Speed speedChange, Time deltatime)
        {
            return new Acceleration(speedChange.MetresPerSecond / deltatime.Seconds, AccelerationUnit.MetersPerSecondSquared);
        }
    }
}
