using System.Threading.Tasks;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Pools
{
    /// <summary>
    /// This version runs PerformOnObject in Parallel.For - so will wait until the thread task is finished before carrying on
    /// </summary>
    public abstract class AbstractSequencedParallelTask<T> : AbstractSequencedTask<T>
    {
        /// <summary>
        /// Kept in a field because the Parallel.For body receives only the index.
        /// </summary>
        private ITimeStep _dt;
        /// <summary>
        /// Returns only after every Parallel.For iteration has finished. The lock keeps the list
        /// unchanged meanwhile.
        /// </summary>
        public sealed override void Perform(ITimeStep dt)
        {
            _dt = dt;
            lock (LOCK)
            Parallel.For(0, _objectPool.Count, PerformOnObject);
        }

        private void PerformOnObject(int i)
        {
            PerformOnObject(_dt, _objectPool[i]);
        }
    }
}
