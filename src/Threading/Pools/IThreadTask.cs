/*
 * A task performed with a time step and flagged if it must be done by the end of the phase or of
 * the frame.
 */
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Pools
{
    public interface IThreadTask
    {
        void Perform(ITimeStep dt);

        bool HasToBeFinishedAtTheEndOfThePhase { get; }

        bool HasToBeFinishedAtTheEndOfTheFrame { get; }
    }
}
