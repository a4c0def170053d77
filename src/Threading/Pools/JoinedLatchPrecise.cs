/*
 * Non-blocking entry flag: NotJoinedThenJoin returns true only to the caller whose CompareExchange
 * moves the flag from 0 to 1, and every other caller gets false at once until Finished sets it
 * back to 0.
 */
using System.Threading;

namespace SeltaVel.Core.Threading.Pools
{
    public class JoinedLatchPrecise : IJoinedLatch
    {
        private int _threadWorking = 0;

        public bool NotJoinedThenJoin()
        {
            //If we are already working then we can quit
            if (_threadWorking == 1) return false;
            
            if (AchieveLatch())
            {
                return true;
            }
            
            return false;
        }
        
        private bool AchieveLatch()
        {
            return Interlocked.CompareExchange(ref _threadWorking, 1, 0) == 0;
        }

        
        public void Finished()
        {
            Interlocked.Exchange(ref _threadWorking, 0);
        }
    }
}
