/*
 * Base for thread tasks; both finish flags default to false, so neither phase end nor frame end
 * waits for it.
 */
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Pools
{
    public abstract class AbstractThreadTask : IThreadTask
    {
        public abstract void Perform(ITimeStep dt);
        public virtual bool HasToBeFinishedAtTheEndOfThePhase => false;
        public virtual bool HasToBeFinishedAtTheEndOfTheFrame => false;
    }
}
