/*
 * Keeps a list of objects under a lock shared with subclasses. Each Perform calls PerformOnObject
 * on every object in list order while holding that lock, so Add and Remove from other threads wait
 * for the pass to end. Duplicates are kept, and Remove drops only the first match.
 */
using System.Collections.Generic;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Pools
{
    public abstract class AbstractSequencedTask<T> : AbstractThreadTask
    {
        protected List<T> _objectPool = new List<T>();
        protected readonly object LOCK = new object();

        protected abstract void PerformOnObject(ITimeStep dt, T obj);
        public void Add(T newObject)
        {
            lock (LOCK)
            {
                _objectPool.Add(newObject);
            }
        }

        public void Remove(T newObject)
        {
            lock (LOCK)
            {
                _objectPool.Remove(newObject);
            }
        }

        public override void Perform(ITimeStep dt)
        {
            lock (LOCK)
            {
                foreach (var e in _objectPool)
                {
                    PerformOnObject(dt, e);
                }
            }
        }
    }
}
