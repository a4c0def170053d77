/*
 * Holds one energy quantity in joules. The constructor converts kcal or cal input into joules, and
 * the kcal and cal properties convert back when read. Arithmetic and comparisons all work on the
 * stored Joules, and Kinetic builds an energy from a Speed and a Mass.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    public struct Energy
    {
        [JsonProperty]
        public double Joules { get; private set; }

        /// <summary>
        /// One kilocalorie is 4184 J and one calorie is 4.184 J, so 8368 J reads as 2 kcal or 2000
        /// cal.
        /// </summary>
        public double kcal => Joules / 4184.0;

        public double cal => Joules / 4.184;
        
        /// <summary>
        /// The unit defaults to joules, and : this() zeroes Joules first, so a unit that sets
        /// nothing leaves the value at 0.
        /// </summary>
        public Energy(double t, EnergyUnit unit = EnergyUnit.Joules) : this()
        {
            switch (unit)
            {
                case EnergyUnit.Joules:
                    Joules = t;
                    break;
                case EnergyUnit.kcal:
                    Joules = t * 4184.0;
                    break;
                default:
                    System.Exception exception = new System.NotImplementedException("This energy unit is not supported");
                    break;
                case EnergyUnit.cal:
                    Joules = t * 4.184;
                    break;
            }
        }

        public bool IsZero => Joules == 0.0;

        public bool IsNegativeOrZero => Joules <= 0.0;

        public static Energy Kinetic(Speed speed, Mass mass)
        {
            // Computes ½·m·v² in joules: 2 kg at 3 m/s gives 0.5 × 2 × 3 × 3 = 9 J.
            return new Energy(0.5 * mass.Kg * speed.MetresPerSecond * speed.MetresPerSecond);
        }

        public static Energy operator *(Energy energy, double constant)
        {
            return new Energy(energy.Joules * constant, EnergyUnit.Joules);
        }

        public static Energy operator /(Energy energy, double constant)
        {
            // Multiplies by the reciprocal, so dividing by 0 gives an infinite or NaN energy
            // rather than an exception.
            return energy * (1.0 / constant);
        }

        public static Energy operator -(Energy a, Energy b)
        {
            return new Energy(a.Joules - b.Joules, EnergyUnit.Joules);
        }

        public static bool operator >(Energy a, Energy b)
        {
            return a.Joules > b.Joules;
        }

        public static bool operator <(Energy a, Energy b)
        {
            return a.Joules < b.Joules;
        }
    }
}
