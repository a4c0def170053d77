using System;
using System.Collections.Generic;
using System.Threading;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing.Internal;
using UnityEngine;

namespace SeltaVel.Core.Tests.Threading
{
    /// <summary>
    /// A fresh game for one test: this thread is the main thread (for Unity and for Aux), the scene
    /// is empty, the statics are reset by the project's TestTearDown (fake timer, empty frame events,
    /// profiler off), the library runs as in the game (logs go to consumers at the next frame) and
    /// the log starts empty. Handlers added with On are removed when the test ends; errors the test
    /// logs must be announced with Expect, and the log is checked when the test ends.
    /// </summary>
    public abstract class ThreadingWorld : TestWorld
    {
        protected readonly Thread Main = Thread.CurrentThread;
        private readonly List<Action> _undo = new List<Action>();

        protected ThreadingWorld()
        {
            MakeThisTheMainThread();
            FrameDriver.Reset();
            FreshLog();
            // Whatever earlier tests left on the frame events is cleared (with a warning each).
            Expect("unexpected invocations", -1);
            TestTearDown.PerformTeardown();
            Get.IsUnitTesting = false;
            UseTheTimerInPlace();
        }

        public override void Dispose()
        {
            for (int i = _undo.Count - 1; i >= 0; i--)
                _undo[i]();
            FrameDriver.Reset();
            try
            {
                CheckExpectedErrors();
            }
            finally
            {
                FreshLog();
                TestTearDown.PerformTeardown();
                Get.IsUnitTesting = false;
            }
        }

        /// <summary>The game's clock object: from now on frames raise the GameEvents.</summary>
        protected static CLOCK AddClock() => new GameObject("CLOCK").AddComponent<CLOCK>();

        protected void On(Callback callback, Action handler)
        {
            callback.RegWithEvent(handler);
            _undo.Add(() => callback.UnregWithEvent(handler));
        }

        protected void On<T>(CallbackWithArg<T> callback, Action<T> handler)
        {
            callback.RegWithEvent(handler);
            _undo.Add(() => callback.UnregWithEvent(handler));
        }

        protected void Finally(Action undo) => _undo.Add(undo);

        /// <summary>Runs frames of deltaTime until the condition holds, for at most maxFrames.</summary>
        protected static bool FramesUntil(Func<bool> condition, int maxFrames = 200, float deltaTime = 0.02f)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                FrameDriver.Frame(deltaTime);
                Thread.Sleep(1);
            }
            return condition();
        }

        protected static Thread RunOnWorker(Action work)
        {
            var thread = new Thread(() => work()) { IsBackground = true, Name = "test worker" };
            thread.Start();
            return thread;
        }
    }
}
