/*
 * A duration stored as seconds, with a unit-converting constructor and getters. Its arithmetic and
 * comparison operators all work on the Seconds value, and exact equality stays consistent with its
 * hash code. ToString picks the largest readable unit. Dividing by a Time or a number gives a
 * ratio or a scaled Time, while dividing a number by a Time gives a Rate.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Units
{
    public struct Time
    {
        [JsonProperty]
        public double Seconds { get; set; }
        [JsonIgnore]
        public double Microseconds => Seconds * 1000000;
        [JsonIgnore]
        public double Miliseconds => Seconds * 1000;
        /// <summary>
        /// A year is a fixed 365 days, 31536000 seconds, matching the constructor's Years case.
        /// </summary>
        [JsonIgnore]
        public double Years => Seconds / 31536000;
        [JsonIgnore]
        public double Days => Seconds / 86400;
        [JsonIgnore]
        public double Hours => Seconds / 3600;

        /// <summary>
        /// OneSecond and ZeroSecond are shared read-only values built through the Seconds case.
        /// </summary>
        public static readonly Time OneSecond = new Time(1.0f, TimeUnit.Seconds);
        public static readonly Time ZeroSecond = new Time(0, TimeUnit.Seconds);

        //Time gets constructed like: 
        //Time t = new Time(12, TimeUnit.Seconds); --> time is 12 seconds
        public Time(double time, TimeUnit unit)
        {
            switch (unit)
            {
                case TimeUnit.Seconds:
                    Seconds = time;
                    break;
                case TimeUnit.MicroSeconds:
                    Seconds = time * 0.000001;
                    break;
                case TimeUnit.MiliSeconds:
                    Seconds = time * 0.001;
                    break;
                case TimeUnit.Years:
                    Seconds = time * 31536000;
                    break;
                case TimeUnit.Days:
                    Seconds = time * 86400;
                    break;
                case TimeUnit.Hours:
                    Seconds = time * 3600;
                    break;
                default:
                    new System.NotSupportedException("Time unit not yet supported");
                    break;
            }
        }

        public override string ToString()
        {
            // Checks run from the largest unit down: 7200 s prints as 2.00 hours, and 0.05 s fails
            // the first two checks and prints as 50.00 ms. Zero or negative durations fall through
            // to microseconds.
            if (Hours > 1)
            {
                return $"{Hours:0.00} hours";
            }
            
            if (Seconds > 0.1)
            {
                return $"{Seconds:0.00} s";
            }
            
            if (Miliseconds > 0.1)
            {
                return $"{Miliseconds:0.00} ms";
            }
            
            return $"{Microseconds:0.00} µs";
        }
        
        /// <summary>
        /// The reciprocal of the duration: 0.25 s gives 4 per second, and zero seconds gives an
        /// infinite rate.
        /// </summary>
        [JsonIgnore]
        public Rate Rate => new Rate(1 / Seconds, RateUnit.PerSecond);

        public static Time operator +(Time a, Time b)
        {
            return new Time(a.Seconds + b.Seconds, TimeUnit.Seconds);
        }

        public static Time operator -(Time a, Time b)
        {
            return new Time(a.Seconds - b.Seconds, TimeUnit.Seconds);
        }

        public static bool operator >(Time a, Time b)
        {
            return a.Seconds > b.Seconds;
        }

        public static bool operator <(Time a, Time b)
        {
            return a.Seconds < b.Seconds;
        }

        public static bool operator <=(Time a, Time b)
        {
            return a.Seconds <= b.Seconds;
        }

        public static bool operator >=(Time a, Time b)
        {
            return a.Seconds >= b.Seconds;
        }

        /// <summary>
        /// The ratio of two durations as a plain number; dividing by zero seconds follows double
        /// rules and gives infinity or NaN.
        /// </summary>
        public static double operator /(Time a, Time b)
        {
            return a.Seconds / b.Seconds;
        }

        public static Time operator *(Time a, double b)
        {
            return new Time(a.Seconds * b, TimeUnit.Seconds);
        }

        public static Time operator *(double b, Time a)
        {
            return a * b;
        }

        public static Time operator /(Time a, double b)
        {
            return new Time(a.Seconds / b, TimeUnit.Seconds);
        }
        /// <summary>
        /// A number over a duration is a frequency: 10 over 2 seconds is 5 per second.
        /// </summary>
        public static Rate operator /(double k, Time time)
        {
            return new Rate(k / time.Seconds, RateUnit.PerSecond);
        }

        /// <summary>
        /// Equality is an exact double comparison, so values reached by different arithmetic paths
        /// can differ by rounding and compare unequal.
        /// </summary>
        public static bool operator ==(Time value1, Time value2)
        {
            return value1.Seconds == value2.Seconds;
        }

        public static bool operator !=(Time value1, Time value2)
        {
            return !(value1 == value2);
        }

        /// <summary>
        /// Hash and Equals both use Seconds alone, so equal values land in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return Seconds.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (!(obj is Time))
                return false;
            Time time = (Time)obj;
            if (time.Seconds == Seconds)
                return true;
            return false;
        }

        /// <summary>
        /// On a tie, Max returns b and Min returns a, which are equal values anyway; both return
        /// fresh values built from Seconds.
        /// </summary>
        public static Time Max(Time a, Time b)
        {
            return a.Seconds > b.Seconds ? new Time(a.Seconds, TimeUnit.Seconds) : new Time(b.Seconds, TimeUnit.Seconds);
        }

        public static Time Min(Time a, Time b)
        {
            return a.Seconds > b.Seconds ? new Time(b.Seconds, TimeUnit.Seconds) : new Time(a.Seconds, TimeUnit.Seconds);
        }
    }
}
