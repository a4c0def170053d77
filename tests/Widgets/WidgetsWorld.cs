using System;
using System.Reflection;
using System.Threading;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Tests.Widgets
{
    /// <summary>
    /// A fresh stand-in engine for one test: this thread is the main thread, the scene is empty, a
    /// fake game timer (Timer) is in place, the code runs as in game and the log starts empty.
    /// Errors the test logs must be announced with Expect; the log is checked when the test ends,
    /// and the unit-testing flag is left as it was found.
    /// </summary>
    public abstract class WidgetsWorld : IDisposable
    {
        protected readonly FakeTimer Timer;

        private readonly bool _wasUnitTesting = Get.IsUnitTesting;

        protected WidgetsWorld()
        {
            UnityThread.MainThread = Thread.CurrentThread;
            FrameDriver.Reset();
            Get.IsUnitTesting = false;
            AdvLogger.RegenLogManager(10000ul);
            Timer = GameTimer.MakeAFakeTimer();
        }

        public virtual void Dispose()
        {
            FrameDriver.Reset();
            Get.IsUnitTesting = _wasUnitTesting;
            AdvLogger.TestingModule.CheckExpectedErrorsHappened();
            AdvLogger.TearDown();
        }

        protected static void Expect(string errorContents, int occurrences = 1)
        {
            AdvLogger.TestingModule.ThisErrorIsExpected(errorContents, occurrences);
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
