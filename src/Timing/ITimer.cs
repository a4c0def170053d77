/*
 * A timer with a settable delta, a physical delta as Time, and the creation of aggregate timers
 * from a delta.
 */
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Timing
{
    public interface ITimer
    {
        ITimer MakeAgregateTimer(float deltaTime);

        float DeltaTime { get; set; }

        Time PhysicalDeltaTime { get; }
    }
}
