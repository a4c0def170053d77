namespace SeltaVel.Core.Timing
{
    /// <summary>
    /// Per-frame cached timing values plus game, level and network time.
    /// </summary>
    public interface IGameTimer
    {
        /// <summary>
        /// Game time cached this frame
        /// </summary>
        float TimeCache { get; }

        /// <summary>
        /// Settable, unlike most caches here, so it can be written from outside.
        /// </summary>
        float RealTimeSinceStartUpCache { get; set; }

        /// <summary>
        /// Both frame counters are ulong, so they will not wrap within any realistic run.
        /// </summary>
        ulong FrameCounter { get; }

        float DeltaTimeCache { get; }

        float FixedDeltaTimeCache { get; }

        ulong FrameCounterUpdate { get; } // unity bug means we need to use our own frame counter that isn't based on the crap coroutines

        /// <summary>
        /// A float; near 100000 seconds its step is about 0.0078 seconds, so small increments are
        /// lost.
        /// </summary>
        float GameTime { get; set; }

        float GetGameTimeHours();

        void Reset();

        float TimeScaleCache { get; }

        float TimeSinceLevelLoad { get; }

        /// <summary>
        /// A double, so it keeps sub-millisecond steps long after float time would lose them.
        /// </summary>
        double NetworkTime { get; }

        /// <summary>
        /// Settable, so callers can mark whether the current pass is a fixed update.
        /// </summary>
        bool IsFixedUpdate { get; set; }
    }
}
