using System.Collections.Generic;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Pools
{
    /// <summary>
    /// Class for threading tasks that run on a particular "pool" of objects - these objects having been added by some
    /// other object. The tasks ensure that the jobs are only added to threads when the lists are non zero.
    /// </summary>
    public abstract class AbstractPooledTask<T> : AbstractThreadTask
    {
        private readonly IThreadPooler _pooler;
        private readonly int _phase;
        private List<T> _objectPool = new List<T>();
        private readonly object LOCK = new object();
        private JoinedLatch _latch = new JoinedLatch();

        /// <summary>
        /// phase is an index into pooler.Phases.
        /// </summary>
        protected AbstractPooledTask(IThreadPooler pooler, int phase)
        {
            _pooler = pooler;
            _phase = phase;
        }
        
        /// <summary>
        /// Required method - performs the action on the objects - the thread tasks always runs in a lock for this collection
        /// </summary>
        protected abstract void PerformOnObject(ITimeStep dt, T obj);
        
        
        /// <summary>
        /// Adds an object to the list
        /// </summary>
        public void Add(T newObject)
        {
            lock (LOCK)
            {
                // Duplicates are ignored, so each object is processed once per pass.
                if (!_objectPool.Contains(newObject))
                {
                    // The job is registered only when the pool goes from 0 to 1 objects, so it
                    // runs only while the pool is non-empty.
                    if (_objectPool.Count == 0) _pooler.Phases[_phase].AddJob(this);
                    _objectPool.Add(newObject);
                }
            }
        }

        public void Remove(T toRemove)
        {
            lock (LOCK)
            {
                if (_objectPool.Contains(toRemove))
                {
                    _objectPool.Remove(toRemove);
                    // Deregistered when the last object leaves. The job may still be queued for
                    // the current frame and then runs over an empty pool.
                    if (_objectPool.Count == 0)
                    {
                        _pooler.Phases[_phase].RemoveJob(this);
                    }
                }
            }
        }

        public sealed override void Perform(ITimeStep dt)
        {
            // An overlapping Perform returns at once without processing, unlike SequentialTask,
            // which waits its turn.
            if (_latch.NotJoinedThenJoin())
            {
                try
                {
                    // The lock is held for the whole pass, so Add and Remove block until it ends.
                    // They must not be called from PerformOnObject on another thread.
                    lock (LOCK)
                    {
                        OnStart();
                        foreach (var e in _objectPool)
                        {
                            PerformOnObject(dt, e);
                        }
                        // Skipped if PerformOnObject throws; the latch is still released.
                        OnFinish();
                    }
                }
                finally
                {
                    _latch.Finished();
                }
            }
        }

        protected virtual void OnFinish()
        {
        }

        /// <summary>
        /// This occurs prior to the whole block starting
        /// </summary>
        protected virtual void OnStart()
        {
        }
    }
}
