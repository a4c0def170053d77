/*
 * Hands out pooled objects in round-robin order across threads, claiming slots with a
 * compare-and-swap on a shared index. If the claimed slot's object is still marked in use,
 * TryRelease takes it back, which calls FinishedWith here, and a new object replaces it in that
 * slot; SpecialsMade counts these replacements. Every Acquire raises ObjectsCheckedOut, and each
 * FinishedWith lowers it.
 */
using System;
using System.Threading;

namespace SeltaVel.Core.ObjectPooling.Concurrency.Simple
{
    public class SimpleConcurrentPool<T> : IPoolCallback where T: IRecyclable
    {
        private readonly T[] _pool;
        private readonly int _poolSize;
        private Func<T> _constructor;
        public int SpecialsMade
        {
            get
            {
                return _specialsMade;
            }
        }
        public int ObjectsCheckedOut
        {
            get
            {
                return _currentlyActive;
            }
        }

        private int _index = 0;
        private int _specialsMade = 0;
        private int _currentlyActive = 0;

        public SimpleConcurrentPool(int poolSize, Func<T> constructor)
        {
            _poolSize = poolSize;
            _pool = new T[poolSize];
            _constructor = constructor;
            
            for (var i = 0; i < _poolSize; i++)
            {
                _pool[i] = constructor();
                // Bind has to run before any TryRelease, because TryRelease reports back through
                // the bound callback.
                _pool[i].Bind(this);
            }
        }

        public T Acquire()
        {
            var index = 0;

            while (!SpoolIndex(out index)) { }

            // Trace with size 3 and nothing handed back: the fourth Acquire lands on slot 0.
            // TryRelease lowers the active count from 3 to 2, and the increment below raises it
            // back to 3.
            if (_pool[index].TryRelease() == ObjectUsage.StillInUse) //Is unreleased
            {
                //Now it is very far from Thread Safe
                Interlocked.Increment(ref _specialsMade);
                Interlocked.Increment(ref _currentlyActive);

                T anotherOne = _constructor();
                anotherOne.Bind(this);
                anotherOne.SetUsed();
                // The displaced object leaves the pool; from now on this slot hands out the new
                // one.
                _pool[index] = anotherOne;

                return anotherOne;
            }
            else
            {
                Interlocked.Increment(ref _currentlyActive);
                _pool[index].SetUsed();

                return _pool[index];
            }
        }

        /// <summary>
        /// Returns the slot as it was before advancing, then moves the counter on, wrapping to 0
        /// after the last slot. False means another thread won the swap, and the caller retries.
        /// </summary>
        private bool SpoolIndex(out int indexNow)
        {
            indexNow = _index;

            if (indexNow < _poolSize-1)
            {
                return Interlocked.CompareExchange(ref _index, indexNow + 1, indexNow) == indexNow;
            }
            else
            {
                return Interlocked.CompareExchange(ref _index, 0, indexNow) == indexNow;
            }
        }

        public void FinishedWith()
        {
            Interlocked.Decrement(ref _currentlyActive);
        }

        public void Dispose()
        {
            
        }
    }
}
