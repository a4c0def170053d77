
/*
 * Holds a moment of inertia in kg·m², with addition and scaling that return new values.
 * Multiplying an angular acceleration by it gives a torque.
 */
namespace SeltaVel.Core.Units
{
    public struct MomentOfInertia
    {
        public static readonly MomentOfInertia Zero = new MomentOfInertia(0, MomentOfInertiaUnit.KgMSquared);

        public double KgMSquared { get; }

        /// <summary>
        /// An unlisted unit leaves the value at 0.
        /// </summary>
        public MomentOfInertia(double a, MomentOfInertiaUnit unit) : this()
        {
            switch (unit)
            {
                case MomentOfInertiaUnit.KgMSquared:
                    KgMSquared = a;
                    break;
            }
        }

        public override string ToString()
        {
            return $"{KgMSquared:#0.####} Kg/m²";
        }

        public static string Symbol => "I [Kg/m²]";


        /// <summary>
        /// Uses the acceleration in radians, as torque = Iα needs: 180 deg/s² is π rad/s², and with
        /// 2 kg·m² that gives about 6.28 N·m.
        /// </summary>
        public static Torque operator *(AngularAcceleration acceleration, MomentOfInertia moment)
        {
            return new Torque(acceleration.RadPerSecondPerSecond*moment.KgMSquared, TorqueUnit.NewtonMetres);
        }

        public static MomentOfInertia operator +(MomentOfInertia a, MomentOfInertia b)
        {
            return new MomentOfInertia(a.KgMSquared + b.KgMSquared, MomentOfInertiaUnit.KgMSquared);
        }

        public static MomentOfInertia operator *(MomentOfInertia a, double k)
        {
            return new MomentOfInertia(a.KgMSquared*k, MomentOfInertiaUnit.KgMSquared);
        }
    }
}
