using System.Collections;
using UnityEngine;

namespace SeltaVel.Core.Timing.Internal
{
    /// <summary>
    /// Runs a routine as a coroutine that can be paused, resumed and stopped. Each step yields the
    /// routine's Current to Unity; while paused it yields null (one frame) without stepping.
    /// </summary>
    public class CoroutineController : ICoroutineController
    {
        private readonly IEnumerator _routine;

        public CoroutineState State { get; private set; } = CoroutineState.Ready;

        public CoroutineController(IEnumerator routine)
        {
            _routine = routine;
        }

        /// <summary>
        /// Unity runs the first step inside this call. A controller stopped before this never runs.
        /// </summary>
        public void StartCoroutine(MonoBehaviour monoBehaviour)
        {
            if (State == CoroutineState.Ready)
                State = CoroutineState.Running;

            monoBehaviour.StartCoroutine(Run());
        }

        /// <summary>
        /// The routine is not stepped again; it ends at its current yield.
        /// </summary>
        public void Stop()
        {
            State = CoroutineState.Finished;
        }

        public void Pause()
        {
            if (State == CoroutineState.Running)
                State = CoroutineState.Paused;
        }

        public void Resume()
        {
            if (State == CoroutineState.Paused)
                State = CoroutineState.Running;
        }

        private IEnumerator Run()
        {
            while (State != CoroutineState.Finished)
            {
                if (State == CoroutineState.Paused)
                {
                    yield return null;
                    continue;
                }

                bool more;
                try
                {
                    more = _routine.MoveNext();
                }
                catch
                {
                    // Finished, then passed on to Unity, which reports it and ends the coroutine.
                    State = CoroutineState.Finished;
                    throw;
                }

                if (!more)
                {
                    State = CoroutineState.Finished;
                    yield break;
                }

                yield return _routine.Current;
            }
        }
    }
}
