/*
 * Stores an angular acceleration in degrees per second squared and converts to radians when read,
 * so radian input is turned into degrees at construction. Dividing an angular rate by it gives a
 * time, and multiplying it by a time gives an angular rate.
 */
namespace SeltaVel.Core.Units
{
    public struct AngularAcceleration
    {
        public double DegPerSecondPerSecond { get; private set; }

        public double RadPerSecondPerSecond
        {
            // Degrees to radians: 180 deg/s² gives 180/360*2π = π rad/s².
            get { return DegPerSecondPerSecond/360*2*System.Math.PI; }
        }

        public AngularAcceleration(double a, AngularAccelerationUnit unit) : this()
        {
            // Any unit other than the two listed leaves the value at 0.
            switch (unit)
            {
                case AngularAccelerationUnit.DegPerSecondPerSecond:
                    DegPerSecondPerSecond = a;
                    break;
                case AngularAccelerationUnit.RadPerSecondPerSecond:
                    DegPerSecondPerSecond = a*360/2/System.Math.PI;
                    break;
            }
        }

        public static string Symbol => "α [rad/s²]";

        public override string ToString()
        {
            return $"{RadPerSecondPerSecond:#.###}rad/s²";
        }


        /// <summary>
        /// For example 90 deg/s divided by 45 deg/s² gives 2 seconds.
        /// </summary>
        public static Time operator /(AngularRate a, AngularAcceleration b)
        {
            return new Time(a.DegPerSecond/b.DegPerSecondPerSecond, TimeUnit.Seconds);
        }
        public static AngularRate operator *(AngularAcceleration a, Time t)
        {
            return new AngularRate(a.DegPerSecondPerSecond*t.Seconds, AngularRateUnit.DegPerSecond);
        }

        public static AngularAcceleration operator *(double k, AngularAcceleration a)
        {
            return new AngularAcceleration(a.DegPerSecondPerSecond*k, AngularAccelerationUnit.DegPerSecondPerSecond);
        }
    }
}
