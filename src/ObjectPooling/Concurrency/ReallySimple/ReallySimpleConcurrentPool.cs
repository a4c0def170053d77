/*
 * Hands out a fixed set of objects, all built up front, in strict rotation. Each Acquire claims
 * the next slot, wrapping from the last slot back to the first, and calls Recycle(false) on that
 * object before returning it. Threads claim slots through a lock-free compare-and-swap loop in
 * SpoolIndex, and the Acquired counter tallies the calls. ClearOutThisList hands a caller's list
 * back by calling Recycle(true) on each item and then emptying the list.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple
{
    public class ReallySimpleConcurrentPool<T> where T : IReallySimpleRecycle
    {
        private readonly T[] _pool;
        private readonly int _poolSize;

        private Func<T> _constructor;

        private int _index = 0;
        private readonly object _lock = new object();

        public ReallySimpleConcurrentPool(int poolSize, Func<T> constructor)
        {
            _poolSize = poolSize;
            _pool = new T[poolSize];
            _constructor = constructor;

            // Every slot is filled here, so Acquire always returns a constructed object.
            for (var i = 0; i < _poolSize; i++)
            {
                _pool[i] = constructor();
            }
        }

        public int PoolSize => _poolSize;

        public T[] GetPoolForTesting()
        {
            return _pool;
        }

        public int Acquired = 0;

        public T Acquire()
        {
            var index = 0;

            // Spins until SpoolIndex wins the swap; index is the slot claimed, not the advanced
            // counter.
            while (!SpoolIndex(out index)) { }

            Interlocked.Increment(ref Acquired);
            _pool[index].Recycle(false);

            return _pool[index];
        }

        /// <summary>
        /// Returns the current slot and advances the shared counter by one, wrapping to 0 after the
        /// last slot; false means another thread moved the counter first. With size 3, a counter of
        /// 0 gives slot 0 and leaves 1, and a counter of 2 gives slot 2 and leaves 0.
        /// </summary>
        private bool SpoolIndex(out int indexNow)
        {
            indexNow = _index;

            if (indexNow == _poolSize - 1)
            {
                return Interlocked.CompareExchange(ref _index, 0, _poolSize - 1) == _poolSize - 1;
            }
            else
            {
                return Interlocked.CompareExchange(ref _index, indexNow + 1, indexNow) == indexNow;
            }
        }

        public void Dispose()
        {

        }

        public void ClearOutThisList(List<T> listOfPooledObjects)
        {
            for (var i = 0; i < listOfPooledObjects.Count; i++)
            {
                listOfPooledObjects[i].Recycle(true);
            }

            listOfPooledObjects.Clear();
        }

        public IEnumerable<T> GetAll()
        {
            for (var i = 0; i < _poolSize; i++)
            {
                yield return _pool[i];
            }
        }
    }
}
