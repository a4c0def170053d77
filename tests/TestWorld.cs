using System;
using System.IO;
using System.Reflection;
using System.Threading;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using UnityEngine;

namespace SeltaVel.Core.Tests
{
    /// <summary>
    /// The steps the areas' Worlds share. Each area's World calls the ones it needs, in its own order,
    /// from its constructor and Dispose.
    /// </summary>
    public abstract class TestWorld : IDisposable
    {
        private readonly bool _wasUnitTesting = Get.IsUnitTesting;

        /// <summary>A new temporary folder for the test, once MakeTempDir has made it.</summary>
        protected string Dir { get; private set; }

        /// <summary>The fake game timer, once the World has put one in place.</summary>
        protected FakeTimer Timer { get; private set; }

        public abstract void Dispose();

        /// <summary>This thread becomes the main thread for the Unity stand-in.</summary>
        protected static void MakeThisTheUnityMainThread()
        {
            UnityThread.MainThread = Thread.CurrentThread;
        }

        /// <summary>
        /// This thread becomes the main thread for Unity and for Aux. The library takes the first
        /// thread to touch Aux as its main thread; tests may run on another, so this one is made the
        /// main thread.
        /// </summary>
        protected static void MakeThisTheMainThread()
        {
            MakeThisTheUnityMainThread();
            bool unused = Aux.IsMainThread;
            typeof(Aux).GetField("_mainThread", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Thread.CurrentThread);
        }

        /// <summary>A fresh log, so errors left by earlier tests are not counted against this one.</summary>
        protected static void FreshLog()
        {
            AdvLogger.RegenLogManager(10000ul);
        }

        protected void UseFakeTimer()
        {
            Timer = GameTimer.MakeAFakeTimer();
        }

        /// <summary>Timer is the fake game timer already in place (as the project's teardown leaves one).</summary>
        protected void UseTheTimerInPlace()
        {
            Timer = (FakeTimer)GameTimer.Instance;
        }

        protected static void Expect(string errorContents, int occurrences = 1)
        {
            AdvLogger.TestingModule.ThisErrorIsExpected(errorContents, occurrences);
        }

        protected static void CheckExpectedErrors()
        {
            AdvLogger.TestingModule.CheckExpectedErrorsHappened();
        }

        /// <summary>Puts the unit-testing flag back as it was when the World was made.</summary>
        protected void RestoreUnitTesting()
        {
            Get.IsUnitTesting = _wasUnitTesting;
        }

        protected void MakeTempDir(string area)
        {
            Dir = Path.Combine(Path.GetTempPath(), "seltavel_" + area + "_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
        }

        protected void DeleteTempDir()
        {
            try
            {
                Directory.Delete(Dir, true);
            }
            catch (IOException)
            {
            }
        }

        protected string PathIn(string relative)
        {
            string full = Path.Combine(Dir, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            return full;
        }
    }
}
