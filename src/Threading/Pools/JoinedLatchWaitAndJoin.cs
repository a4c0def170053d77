using System.Threading;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Threading.Pools
{
    /// <summary>
    /// Blocking latch: callers queue up instead of being turned away.
    /// </summary>
    public class JoinedLatchWaitAndJoin : IJoinedLatch
    {
        private int _threadWorking = 0;

        public bool IsLatched()
        {
            return _threadWorking == 1;
        }

        /// <summary>
        /// Sleeps 1 ms per failed try until this caller holds the latch, so it always returns true.
        /// Every caller must call Finished, or all later callers sleep forever.
        /// </summary>
        public bool NotJoinedThenJoin()
        {
            //If we are already working then we need to wait our turn
            int sleepCount = 0;
            while(!AchieveLatch())
            {
                Thread.Sleep(1);
                ++sleepCount;
            }
            // A single 1 ms sleep is treated as normal; only longer waits are logged.
            if (sleepCount > 1)
            {
                AdvLogger.LogError($"JoinedLatchWaitAndJoin had to sleep for {sleepCount} in order to get into the job. (MainThread = {Aux.IsMainThread})", LogOptions.HudDev);
            }
            return true;
        }
        private bool AchieveLatch()
        {
            //If we are already working then we can quit
            if (_threadWorking == 1) return false;

            //Otherwise we try and latch
            
            var previousValue = Interlocked.CompareExchange(ref _threadWorking, 1, 0);
            // The compare-exchange from 0 to 1 succeeds for only one of several racing threads.
            return previousValue == 0;
        }


        public void Finished()
        {
            Interlocked.Exchange(ref _threadWorking, 0);
        }
    }
}
