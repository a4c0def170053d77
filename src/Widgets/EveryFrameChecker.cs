/*
 * Checks that Now is called exactly once per frame of a counter supplied by the subclass, logging
 * an error for a repeated frame or a gap. The FixedUpdate variant reads GameTimer's frame counter.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Widgets
{
    public abstract class EveryFrameChecker
    {
        private bool  _doneOnce;

        private ulong _lastFrame = 0u;
        private ulong _firstFrame = 0u;
        private ulong _missedFrames = 0u;
        private ulong _duplicateFrames = 0u;

        protected abstract ulong FrameNow { get; }

        public void Now()
        {
            // The first call only records the starting frame; later calls compare with the
            // previous one, so previous 10 and now 12 reports frame 11 as not completed.
            var t = this.FrameNow;

            if (_doneOnce)
            {
                if (t == _lastFrame)
                {
                    _duplicateFrames++;
                    AdvLogger.LogError($"Duplicate call on frame {t}. {_duplicateFrames} duplicates in {t - _firstFrame} frames.", LogOptions._AlertDevInGame);
                }
                else if (t != _lastFrame + 1u)
                {
                    _missedFrames++;
                    AdvLogger.LogError($"Did not complete frame {t-1}. {_missedFrames} errors in {t - _firstFrame} frames.", LogOptions._AlertDevInGame);
                }
            }
            else
            {
                _firstFrame = t;
                _doneOnce = true;
            }

            // Updated in every case, so after a gap the next consecutive call counts as normal.
            _lastFrame = t;
        }
    }

    public class EveryFrameChecker_FixedUpdate : EveryFrameChecker
    {
        protected override ulong FrameNow => GameTimer.Instance.FrameCounter;
    }
}
