/*
 * Holds a force per unit volume in newtons per cubic metre with an optional direction, and exposes
 * the magnitude to JSON as a single double through OurDoubleToSave. Multiplying by a Volume gives
 * a Force carrying the same direction, and dividing a Force by it gives the volume that force
 * corresponds to.
 */
using SeltaVel.Core.JsonPlus.Converters;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.Units
{
    //Explosive force, shockwave force and the like
    [JsonConverter(typeof(OneDoubleJsonConverter))]
    public struct ForcePerVolume: IOneDoubleToSave
    {
        public double OurDoubleToSave
        {
            get { return NPerMeterCubed; }
            set { NPerMeterCubed = value; }
        }

        public double NPerMeterCubed { get; private set; }

        public Vector3 Direction { get; private set; }

        /// <summary>
        /// Any unit other than NPerMeterCubed leaves the value at 0.
        /// </summary>
        public ForcePerVolume(double a, ForcePerVolumeUnit unit) : this()
        {
            switch (unit)
            {
                case ForcePerVolumeUnit.NPerMeterCubed:
                    NPerMeterCubed = a;
                    break;
            }
        }

        public ForcePerVolume(double a, ForcePerVolumeUnit unit, Vector3 direction) : this(a, unit)
        {
            Direction = direction;
        }

        public ForcePerVolume AddDirection(Vector3 direction)
        {
            return new ForcePerVolume(NPerMeterCubed, ForcePerVolumeUnit.NPerMeterCubed, direction);
        }


        public static Force operator *(ForcePerVolume forcePerVolume, Volume volume)
        {
            return new Force(forcePerVolume.NPerMeterCubed*volume.M3, ForceUnit.N, forcePerVolume.Direction);
        }

        public static Force operator *(Volume volume, ForcePerVolume forcePerVolume)
        {
            return forcePerVolume*volume;
        }

        /// <summary>
        /// For example 200 N over 50 N/m³ gives 4 m³; a zero force per volume gives infinity or
        /// NaN.
        /// </summary>
        public static Volume operator /(Force force, ForcePerVolume forcePerVolume)
        {
            return new Volume(force.N/forcePerVolume.NPerMeterCubed, VolumeUnit.M3);
        }
    }
}
