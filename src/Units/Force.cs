/*
 * Holds a force magnitude in newtons with an optional direction vector, with readers for the Unity
 * simulation scale, horsepower and a Unity vector. Addition combines directions: a zero-magnitude
 * operand is ignored, two directionless forces add as scalars, two directed forces add as vectors,
 * and a mixed pair adds magnitudes and keeps the one direction that is set. Subtraction reuses
 * addition with the second magnitude negated.
 */
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Core.Units
{
    public struct Force
    {
        public double N { get; }

        public double KgMetersPerSecondSquared => N;

        /// <summary>
        /// Scales newtons by PhysicsConstants.UniversalForceScaleFactor; the UnitySimulationForce
        /// constructor case divides by the same factor, so the two round-trip.
        /// </summary>
        public double UnitySimulationForce => N*PhysicsConstants.UniversalForceScaleFactor;

        public double HorsePower => N/U.Hp2N;
        /// <summary>
        /// The direction is not normalised here, so a non-unit direction also scales the resulting
        /// vector.
        /// </summary>
        public Vector3 UnityVector => Direction*(float) (UnitySimulationForce);

        public Vector3 Direction { get; set; }

        /// <summary>
        /// Newtons and kg·m/s² are stored unchanged; an unlisted unit leaves N at 0.
        /// </summary>
        public Force(double a, ForceUnit unit) : this()
        {
            switch (unit)
            {
                case ForceUnit.N:
                    N = a;
                    break;
                case ForceUnit.KgMetersPerSecondSquared:
                    N = a;
                    break;
                case ForceUnit.UnitySimulationForce:
                    N = a/PhysicsConstants.UniversalForceScaleFactor;
                    break;
                case ForceUnit.HorsePower:
                    N = a*U.Hp2N;
                    break;
            }
        }

        public Force(double a, ForceUnit unit, Vector3 direction) : this(a, unit)
        {
            Direction = direction;
        }

        public Force AddDirection(Vector3 direction)
        {
            return new Force(N, ForceUnit.N, direction);
        }

        public override string ToString()
        {
            return $"{N}Newtons";
        }

        public bool IsPositive => N > 0;

        public bool IsZero => N == 0;

        public static Torque operator *(Force force, Length length)
        {
            return new Torque(force.N*length.Meters, TorqueUnit.NewtonMetres);
        }

        public static ForcePerVolume operator /(Force force, Volume volume)
        {
            return new ForcePerVolume(force.N/volume.M3, ForcePerVolumeUnit.NPerMeterCubed);
        }

        public static Force operator *(Force force, double constant)
        {
            return new Force(force.N*constant, ForceUnit.N, force.Direction);
        }

        public static Force operator *(double constant, Force force)
        {
            return force*constant;
        }

        public static Force operator +(Force forceOne, Force forceTwo)
        {
            if (forceOne.IsZero)
            {
                return forceTwo;
            }
            
            if (forceTwo.IsZero)
            {
                return forceOne;
            }

            // A zero sqrMagnitude marks a force that has no direction set.
            if (forceOne.Direction.sqrMagnitude == 0 && forceTwo.Direction.sqrMagnitude == 0)
            {
                return new Force(forceOne.N + forceTwo.N, ForceUnit.N);
            }
            
            if (forceOne.Direction.sqrMagnitude != 0 && forceTwo.Direction.sqrMagnitude != 0)
            {
                // Each direction is weighted by its own magnitude before summing, e.g. 3 N along x
                // plus 4 N along y gives (3,4,0), magnitude 5 and direction (0.6,0.8,0); the
                // result in this branch is never negative.
                Vector3 direction = ((forceOne.Direction*(float) forceOne.N) + (forceTwo.Direction*(float) forceTwo.N));

                float force = direction.magnitude;

                Vector3 d = direction.normalized;

                return new Force(force, ForceUnit.N, d);
            }

            return new Force(forceOne.N + forceTwo.N, ForceUnit.N, forceOne.Direction.sqrMagnitude == 0
                ? forceTwo.Direction
                : forceOne.Direction);
        }

        /// <summary>
        /// Negating the magnitude reverses the second force in the vector branch; 5 N minus 5 N
        /// with no directions gives 0 N.
        /// </summary>
        public static Force operator -(Force forceOne, Force forceTwo)
        {
            return forceOne + new Force(-forceTwo.N, ForceUnit.N, forceTwo.Direction);
        }
    }
}
