/*
 * Tracks whether an object is checked out with an int flag that is changed atomically, and tells
 * the pool set through Bind when a held object is taken back.
 */
using System.Threading;

namespace SeltaVel.Core.ObjectPooling.Concurrency.Simple
{
    public abstract class Recyclable : IRecyclable
    {
        private IPoolCallback _callback;
        private int _inUse;

        public void Bind(IPoolCallback callback)
        {
            _callback = callback;
        }

        public bool InUse
        {
            get { return _inUse == 1; }
        }

        public ObjectUsage TryRelease()
        {
            if (_inUse == 0)
            {
                return ObjectUsage.Free;
            }

            // The loop ends in one of two ways. Winning the swap from 1 to 0 means this call took
            // the object from its holder, so it notifies the pool. Seeing another thread clear the
            // flag first returns Free.
            while (_inUse == 1)
            {
                //Catch the point where we swap it from use to don't use;
                if (Interlocked.CompareExchange(ref _inUse, 0, 1) == 1)
                {
                    _callback.FinishedWith();
                    return ObjectUsage.StillInUse;
                }
            }

            return ObjectUsage.Free;
        }
        public void SetUsed()
        {
            _inUse = 1;
        }
    }
}
