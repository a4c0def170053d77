/*
 * Static entry points that forward coroutine starts and delayed invokes to the shared
 * CoroutineRunner.i instance. When that instance is null, each call does nothing and the
 * controller-returning variant returns null, so callers must handle a missing runner.
 */
using System.Collections;
using System;
using SeltaVel.Core.Timing.Internal;


namespace SeltaVel.Core.Timing
{

    public static class CoroutineLaunch
    {
        #region MyRegion
        public static CoroutineController StartThisCoroutineAndReturnController(IEnumerator coroutineMethod)
        {

            if (CoroutineRunner.i != null)
            {
                return CoroutineRunner.i.StartThisCoroutineAndReturnController(coroutineMethod);

            }

            // Callers get null here, not an exception, when no runner exists.
            return null;
        }

        public static void StartThisCoroutine(IEnumerator coroutineMethod)
        {
            if (CoroutineRunner.i != null)
            {
                CoroutineRunner.i.StartThisCoroutine(coroutineMethod);
            }
        }
        #endregion


        public static void Invoke(Action coroutineMethod, float delay)
        {
            if (CoroutineRunner.i != null)
            {
                CoroutineRunner.i.InvokeThis(coroutineMethod, delay);
            }
        }
    }

}
