/*
 * Coroutine lifecycle states, with Ready as the zero default.
 */
namespace SeltaVel.Core.Timing.Internal
{
    public enum CoroutineState
    {
        Ready,
        Running,
        Paused,
        Finished
    }
}
