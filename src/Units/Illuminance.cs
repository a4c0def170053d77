/*
 * Stores lux and treats lumens per square metre as the same number. Micro-lux converts by a factor
 * of one million, and an unrecognised unit throws NotSupportedException.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    public struct Illuminance
    {
        [JsonProperty]
        public double Lux { get; private set; }

        public double LumenPerMSquared => Lux;

        public double MicroLux => Lux * 1000000;

        public Illuminance(double illuminance, IlluminanceUnits units)
        {
            switch (units)
            {
                case IlluminanceUnits.Lux:
                    Lux = illuminance; break;
                case IlluminanceUnits.LumenPerMSquared:
                    Lux = illuminance; break;
                case IlluminanceUnits.MicroLux:
                    // For example, 2,000,000 micro-lux is stored as 2 lux.
                    Lux = illuminance / 1000000d; break;
                default:
                    throw new System.NotSupportedException("Not supported");
            }
        }
    }
}
