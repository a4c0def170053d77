/*
 * Minimal ICoroutineController that only records state, starting Running. Each call sets State
 * without checks, so Resume after Stop returns it to Running.
 */
using SeltaVel.Core.Timing.Internal;
using System.Runtime.CompilerServices;

namespace Requirements.IntegrationTests.Manager
{
    public class TestController: ICoroutineController
    {
        public CoroutineState State { get; set; } = CoroutineState.Running;
        public void Stop()
        {
            State = CoroutineState.Finished;
        }

        public void Pause()
        {
            State = CoroutineState.Paused;
        }

        public void Resume()
        {
            State = CoroutineState.Running;
        }

    }
}
