/*
 * Controls a coroutine with stop, pause and resume, and exposes its state.
 */
namespace SeltaVel.Core.Timing.Internal
{
    public interface ICoroutineController
    {
        CoroutineState State { get; }

        void Stop();
        void Pause();
        void Resume();
    }
}
