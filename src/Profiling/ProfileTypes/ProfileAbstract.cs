/*
 * Accumulates a call count and total elapsed milliseconds for each named profile, and each profile
 * adds itself to the collection when it is made.
 */
using System.Diagnostics;
using System.Threading;

namespace SeltaVel.Profiling.ProfileTypes
{
    /// <summary>
    /// Times samples with one Stopwatch shared by all profiles. A sample is recorded under a lock,
    /// so worker threads can finish samples on the same profile.
    /// </summary>
    public abstract class ProfileAbstract : IProfile
    {
        /// <summary>
        /// Start hands out times modulo 65536 ms, so the float it returns keeps steps under 1/256
        /// ms.
        /// </summary>
        private const double WrapMs = 65536;
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static readonly double MsPerTick = 1000.0 / Stopwatch.Frequency;

        private readonly object _lock = new object();
        /// <summary>
        /// A value of -1 means no start is pending, and Finish() takes the pending start and resets
        /// it to -1.
        /// </summary>
        private long _startTicks = -1;

        public string Name { get; }
        public int Count { get; private set; }
        public double TotalMilliseconds { get; private set; }

        protected ProfileAbstract(IProfileCollection collection, string name)
        {
            Name = name;
            collection.Profiles.Add(this);
        }

        public float Start()
        {
            long now = Clock.ElapsedTicks;
            Interlocked.Exchange(ref _startTicks, now);
            return (float)(now * MsPerTick % WrapMs);
        }

        public void Finish()
        {
            Finish(-1);
        }

        public void Finish(float start)
        {
            long now = Clock.ElapsedTicks;
            double ms;
            if (start >= 0)
            {
                // This difference survives the wrap: with start 65530 and now at 4 after wrapping,
                // (4 - 65530 + 65536) % 65536 gives 10 ms. A span of 65536 ms or more loses its
                // whole wraps.
                ms = (now * MsPerTick % WrapMs - start + WrapMs) % WrapMs;
            }
            else
            {
                long startTicks = Interlocked.Exchange(ref _startTicks, -1);
                // A second Finish() after one Start finds -1 and records nothing.
                if (startTicks < 0) return;
                ms = (now - startTicks) * MsPerTick;
            }

            lock (_lock)
            {
                Count++;
                TotalMilliseconds += ms;
            }
        }
    }
}
