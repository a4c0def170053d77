namespace SeltaVel.Core.Threading.Pools
{

    /// <summary>
    /// Non-blocking latch: once one caller is in, others get false until Finished.
    /// </summary>
    public class JoinedLatch : IJoinedLatch
    {
        private bool _threadWorking = false;

        public bool NotJoinedThenJoin()
        {
            //If we are already working then we can quit
            if (_threadWorking) return false;
            _threadWorking = true;
            return true;
        }


        public void Finished()
        {
            _threadWorking = false;
        }
    }
}
