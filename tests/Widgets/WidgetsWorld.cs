using System.Reflection;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Core.Tests.Widgets
{
    /// <summary>
    /// A fresh stand-in engine for one test: this thread is the main thread, the scene is empty, a
    /// fake game timer (Timer) is in place, the code runs as in game and the log starts empty.
    /// Errors the test logs must be announced with Expect; the log is checked when the test ends,
    /// and the unit-testing flag is left as it was found.
    /// </summary>
    public abstract class WidgetsWorld : TestWorld
    {
        protected WidgetsWorld()
        {
            MakeThisTheUnityMainThread();
            FrameDriver.Reset();
            Get.IsUnitTesting = false;
            FreshLog();
            UseFakeTimer();
        }

        public override void Dispose()
        {
            FrameDriver.Reset();
            RestoreUnitTesting();
            CheckExpectedErrors();
            AdvLogger.TearDown();
        }

        /// <summary>Sets a private field, where a test stands in for an asset the game would ship.</summary>
        protected static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        protected static T GetField<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }
}
