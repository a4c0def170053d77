
namespace SeltaVel.Core.Units
{
    /// <summary>
    /// A cycle is a normalized/dimensionless value related to stuff like frequency and spatial frequency
    /// </summary>
    public struct Cycles
    {
        public double CyclesCount { get; private set; }
        public Cycles(double cycles) : this()
        {
            CyclesCount = cycles;
        }

        /// <summary>
        /// How do we turn an angle into spatial frequency? The trick is that we need to be in a particular context
        /// </summary>
        public static Frequency operator /(Cycles n, Angle a)
        {
            return new Frequency(n.CyclesCount/a.Deg, FrequencyUnit.CyPerDeg);
        }

        public static SpatialFrequency operator /(Cycles n, Length w)
        {
            // For example, 100 cycles over 0.01 m gives 10000 cy/m.
            return new SpatialFrequency(n.CyclesCount/w.Meters,SpatialFrequencyUnit.CyPerMetre);
        }

        public static Cycles operator *(Cycles c, double k)
        {
            return new Cycles(c.CyclesCount*k);
        }

        public static Cycles operator *(double k, Cycles c)
        {
            return new Cycles(k*(c.CyclesCount));
        }
    }
}
