/*
 * Holds a price rate in pounds per hour; multiplying by a time uses its hours, so 12 per hour over
 * 0.5 h gives 6, and any other unit throws NotSupportedException.
 */
namespace SeltaVel.Core.Units
{
    public struct PricePerTime
    {
        public double PoundsPerHour { get; private set; }

        public PricePerTime(double a, PricePerTimeUnit unit) : this()
        {
            switch (unit)
            {
                case PricePerTimeUnit.PoundsPerHour:
                    PoundsPerHour = a;
                    break;
                default:
                    throw new System.NotSupportedException("price per hour unit not supported");
            }
        }

        public static Price operator *(PricePerTime ppt, Time t)
        {
            return new Price(ppt.PoundsPerHour*t.Hours, PriceUnit.Pounds);
        }
    }
}
