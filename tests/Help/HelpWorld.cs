using SeltaVel.Core.Constants;
using SeltaVel.Core.Timing.Internal;
using UnityEngine;

namespace SeltaVel.Core.Tests.Help
{
    /// <summary>
    /// A fresh engine for one test: this thread is the main thread (for Unity and for Aux), the scene
    /// is empty, no coroutine runner exists, a fake game timer (Timer) is in place, the library knows
    /// it is under test and the log starts empty. Errors the test logs must be announced with Expect;
    /// the log is checked when the test ends.
    /// </summary>
    public abstract class HelpWorld : TestWorld
    {
        protected HelpWorld()
        {
            MakeThisTheMainThread();
            FrameDriver.Reset();
            CoroutineRunner.i = null;
            Get.IsUnitTesting = true;
            FreshLog();
            UseFakeTimer();
        }

        public override void Dispose()
        {
            CoroutineRunner.i = null;
            FrameDriver.Reset();
            RestoreUnitTesting();
            CheckExpectedErrors();
        }

        protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-4f)
        {
            Xunit.Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected.ToString("F5") + ", got " + actual.ToString("F5"));
        }

        protected static void Near(Quaternion expected, Quaternion actual, float degrees = 0.01f)
        {
            Xunit.Assert.True(Quaternion.Angle(expected, actual) <= degrees, "expected " + expected.eulerAngles.ToString("F3") + ", got " + actual.eulerAngles.ToString("F3"));
        }
    }
}
