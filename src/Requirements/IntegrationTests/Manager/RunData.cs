/*
 * Pairs the test being run with the coroutine controller driving it, and derives the run state
 * from that controller's CoroutineState.
 */
using SeltaVel.Core.Timing.Internal;

namespace Requirements.IntegrationTests.Manager
{
    public class RunData
    {
        public ICoroutineController Controller { get; }
        public IIntegrationTest CurrentTest = null;

        public RunData(IIntegrationTest test, ICoroutineController controller)
        {
            CurrentTest = test;
            Controller = controller;
        }
        public RunData(IIntegrationTest test, TestController controller)
        {
            CurrentTest = test;
            Controller = controller;
        }

        /// <summary>
        /// A null controller counts as finished, and IsPaused is then false, so Pause and Resume
        /// both return false.
        /// </summary>
        public bool Finished => Controller == null || Controller.State == CoroutineState.Finished;
        public TestCompletion Result { get; set; }

        public void Stop()
        {
            Controller.Stop();
        }

        /// <summary>
        /// Acts only on a running controller and reports whether the pause was sent, so calling it
        /// twice gives true, then false.
        /// </summary>
        public bool Pause()
        {
            if (!Finished && !IsPaused)
            {
                Controller.Pause();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Mirror of Pause: only a paused, unfinished controller is resumed.
        /// </summary>
        public bool Resume()
        {
            if (!Finished && IsPaused)
            {
                Controller.Resume();
                return true;
            }
            return false;
        }

        public bool IsPaused => Controller != null && Controller.State == CoroutineState.Paused;
    }
}
