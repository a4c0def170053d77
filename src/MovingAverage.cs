/*
 * Keeps a fixed ring of the latest samples plus a running sum, so each update changes the average
 * in constant time instead of re-summing. The buffer starts at zero, so the average ramps up from
 * zero until the ring fills, unless Reset seeds it first.
 */
using System;
using System.Globalization;

namespace SeltaVel.Core
{
    public class MovingAverage : IFormattable, IMovingAverage
    {
        readonly float[] _buffer;
        int _index = 0;
        /// <summary>
        /// Held as a double so that repeated adding and subtracting of float samples loses less
        /// precision.
        /// </summary>
        double _sum = 0;
        public int SamplesToKeep { get; }

        public MovingAverage(int samplesToKeep)
        {
            if (samplesToKeep < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(samplesToKeep),
                    "must keep at least 1 sample");
            }
            SamplesToKeep = samplesToKeep;
            _buffer = new float[samplesToKeep];
        }

        public void Update(float sample)
        {
            // Non-finite samples are ignored because one would corrupt the running sum from then
            // on.
            if (float.IsNaN(sample) || float.IsInfinity(sample)) { return; }

            // Subtracts the oldest sample in the slot about to be overwritten. For example, a ring
            // of 3 holding 1, 2, 3 has sum 6; the sample 4 replaces 1, giving sum 9 and average 3.
            _sum -= _buffer[_index];
            _sum += sample;
            _buffer[_index] = sample;
            _index = (_index + 1) % SamplesToKeep;

            // Always divides by the full ring size, not by the number of samples seen.
            Average = (float)(_sum / SamplesToKeep);
        }

        public void Reset (float average)
        {
            Average = average;
            // Every slot is filled with the value so that later updates subtract matching amounts.
            _sum = (double)SamplesToKeep * average;
            for (int i = 0; i < SamplesToKeep; i++)
            {
                _buffer[i] = average;
            }
        }

        /// <summary>
        /// Setting this directly leaves the buffer and sum untouched, and the next Update
        /// overwrites it.
        /// </summary>
        public float Average { get; set; }

        public static implicit operator float(MovingAverage average)
        {
            return average.Average;
        }

        public override string ToString()
        {
            return Average.ToString(CultureInfo.InvariantCulture);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            return Average.ToString(format, formatProvider);
        }
    }
}
