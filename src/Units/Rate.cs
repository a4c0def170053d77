/*
 * A frequency stored as events per second, with getters and a constructor that convert to and from
 * other time bases. Multiplying it by a Time gives a plain count.
 */
using Newtonsoft.Json;
using System;

namespace SeltaVel.Core.Units
{
    public struct Rate
    {
        [JsonProperty]
        public double PerSecond { get; set; }
        public double PerMicrosecond => PerSecond / 1000000;
        public double PerMilisecond => PerSecond / 1000;
        public double PerMinute => PerSecond * 60;
        public double PerHour => PerMinute * 60;
        public double PerDay => PerHour * 24;
        public double PerWeek => PerDay * 7;
        /// <summary>
        /// A month here is four weeks, 28 days, which matches the 2419200-second divisor in the
        /// constructor; a year is 365 days.
        /// </summary>
        public double PerMonth => PerWeek * 4;
        public double PerYear => PerDay * 365;

        public Rate(double rate, RateUnit unit)
        {
            // Each case divides by the unit's length in seconds: 120 per hour becomes 120 / 3600,
            // about 0.033 per second, which reads back as 2 per minute.
            switch (unit)
            {
                case RateUnit.PerSecond:
                    PerSecond = rate;
                    break;
                case RateUnit.PerMicroSecond:
                    PerSecond = rate / 0.000001;
                    break;
                case RateUnit.PerMiliSecond:
                    PerSecond = rate / 0.001;
                    break;
                case RateUnit.PerMinute:
                    PerSecond = rate / 60;
                    break;
                case RateUnit.PerHour:
                    PerSecond = rate / 3600;
                    break;
                case RateUnit.PerDay:
                    PerSecond = rate / 86400;
                    break;
                case RateUnit.PerWeek:
                    PerSecond = rate / 604800;
                    break;
                case RateUnit.PerMonth:
                    PerSecond = rate / 2419200;
                    break;
                case RateUnit.PerYear:
                    PerSecond = rate / 31536000;
                    break;
                default:
                    new NotSupportedException("Rate unit not yet supported");
                    break;
            }
        }

        /// <summary>
        /// The seconds between events, the reciprocal of PerSecond; a zero rate gives an infinite
        /// period under double division.
        /// </summary>
        public Time Period => new Time(1.0 / PerSecond, TimeUnit.Seconds);

        //rate by time!
        //e.g. ration × turns = items consumed
        public static double operator *(Time time, Rate rate)
        {
            // Both operand orders give the same count: 30 seconds at 0.5 per second is 15.
            return time.Seconds * rate.PerSecond;
        }

        public static double operator *(Rate rate, Time time)
        {
            return time.Seconds * rate.PerSecond;
        }
    }
}
