/*
 * Stands in for the game timer with plain settable values: time fields hold whatever a caller
 * assigns, NextFrame is the only method that advances state, and Reset and TimeSinceLevelLoad do
 * nothing.
 */
namespace SeltaVel.Core.Timing
{
    public class FakeTimer :  IGameTimer
    {
        public double NetworkTime { get; set; }

        public bool IsFixedUpdate { get; set; }

        public float DeltaTimeCache { get; set; } = 0.025f;

        public float FixedDeltaTimeCache { get; set; } = Constants.Get.FixedDt;

        public float TimeCache { get; set; } = 0;
        public float RealTimeSinceStartUpCache { get; set; } = 0;

        public ulong FrameCounter { get; set; } = 0;
        public ulong FrameCounterUpdate { get; set; } = 0;



        public float GameTime { get; set; }

        public float GetGameTimeHours()
        {
            // GameTime is in seconds; for example a GameTime of 7200 returns 2.
            return GameTime / 3600;
        }

        public void Reset()
        {
            
        }

        public float TimeScaleCache { get; set; }

        /// <summary>
        /// Advances both frame counters together, so they stay equal unless one is set separately.
        /// </summary>
        public void NextFrame()
        {
            FrameCounter++;
            FrameCounterUpdate++;
        }

        public float TimeSinceLevelLoad => 0;
    }
}
