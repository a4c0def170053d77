/*
 * Holds a motor constant in newton-metres per square root of watt; an unlisted unit leaves it at
 * 0, and ToString prints the raw value with its unit.
 */
namespace SeltaVel.Core.Units
{
    public struct MotorConstant
    {
        public double NmPerSqrtWatts { get; }

        public MotorConstant(double a, MotorConstantUnits units) : this()
        {
            switch (units)
            {
                case MotorConstantUnits.NmPerSqrtWatts:
                    NmPerSqrtWatts = a;
                    break;
            }
        }

        public override string ToString()
        {
            return $"{NmPerSqrtWatts} Nm/Sqrt(W)";
        }
    }
}
