/*
 * Stores watts and converts to and from milliwatts, microwatts, nanowatts, kilowatts and
 * megawatts; an unknown unit throws NotSupportedException. Scaling keeps the value in watts.
 * Dividing by an Area gives Irradiance, and multiplying by a Time gives Energy.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    public struct Power
    {
        [JsonProperty]
        public double Watts { get; private set; }

        public double Miliwatts => Watts * 1000d;

        public double Microwatts => Watts * 1000000d;

        public double Nanowatts => Watts * 1000000000d;

        /// <summary>
        /// The float literals 1000f and 1000000f are exact, so these divide by the same powers of
        /// ten as the double factors.
        /// </summary>
        public double Kilowatts => Watts / 1000f;

        public double Megawatts => Watts / 1000000f;

        public Power(double watts, PowerUnit unit)
        {
            switch (unit)
            {
                case PowerUnit.Watts:
                    Watts = watts; break;
                case PowerUnit.Miliwatts:
                    Watts = watts / 1000d; break;
                case PowerUnit.Microwatts:
                    Watts = watts / 1000000d; break;
                case PowerUnit.Nanowatts:
                    Watts = watts / 1000000000d; break;
                case PowerUnit.Kilowatts:
                    Watts = watts * 1000f; break;
                case PowerUnit.Megawatts:
                    Watts = watts * 1000000f; break;
                default:
                    throw new System.NotSupportedException("Not Supported");
            }
        }

        public static Power operator *(Power a, double multiple)
        {
            return new Power(a.Watts * multiple, PowerUnit.Watts);
        }

        public static Power operator /(Power a, double multiple)
        {
            return new Power(a.Watts / multiple, PowerUnit.Watts);
        }

        public static Irradiance operator /(Power power, Area area)
        {
            // Divides watts by square metres; for example, 10 W over 2 m² gives 5 W/m².
            return new Irradiance(power.Watts / area.MetersSquared, IrradianceUnit.WattsPerMSquare);
        }

        public static Energy operator *(Power power, Time time)
        {
            // Multiplies watts by seconds; for example, 5 W for 60 s gives 300 J.
            return new Energy(power.Watts * time.Seconds, EnergyUnit.Joules);
        }
    }
}
