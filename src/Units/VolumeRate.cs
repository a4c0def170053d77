/*
 * A flow rate stored in cubic metres per second and readable in litres per second. It multiplies
 * with Time in either order to give a Volume.
 */
namespace SeltaVel.Core.Units
{
    public struct VolumeRate
    {
        public double LitresPerSecond => CubicMetersPerSecond * 1000;
        public double CubicMetersPerSecond { get; private set; }

        public VolumeRate(double t, VolumeRateUnit unit = VolumeRateUnit.CubicMetersPerSecond)
        {
            switch (unit)
            {
                case VolumeRateUnit.CubicMetersPerSecond:
                    CubicMetersPerSecond = t;
                    break;
                case VolumeRateUnit.LitresPerSecond:
                    CubicMetersPerSecond = t / 1000;
                    break;
            }
        }

        /// <summary>
        /// A call with only a number binds here rather than to the optional-unit constructor, and
        /// the value is stored as cubic metres per second. For example, 2 L/s is 0.002, and times
        /// 10 s gives 0.02 m³.
        /// </summary>
        public VolumeRate(double cubicMetresPerSecond)
        {
            CubicMetersPerSecond = cubicMetresPerSecond;
        }

        public static Volume operator *(VolumeRate rate, Time time)
        {
            return new Volume(rate.CubicMetersPerSecond * time.Seconds, VolumeUnit.M3);
        }

        public static Volume operator *(Time time, VolumeRate rate)
        {
            return rate * time;
        }

    }
}
