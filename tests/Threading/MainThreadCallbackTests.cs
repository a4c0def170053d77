/*
 * Work queued from a worker thread is run on the main thread at the next frame, and work queued on
 * the main thread runs at once. Three small Callback subclasses record "name@thread" into a shared
 * list, where Where tells main from worker, so the list shows both the order and the thread of
 * every run.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Core.Timing;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Threading
{
    /// <summary>Job 4: work handed to the main thread from a worker, and the Callback&lt;T&gt; family.</summary>
    public class MainThreadCallbackTests : ThreadingWorld
    {
        private static string Where => Aux.IsMainThread ? "main" : "worker";

        private class Shown : Callback<List<string>>
        {
            public Shown(List<string> log) : base(log)
            {
            }

            public override void Do() => _obj.Add("shown@" + Where);
        }

        /// <summary>
        /// Enqueued stays true from Enqueue until the callback has run.
        /// </summary>
        private class Refresh : CallbackWithToggle<List<string>>
        {
            public Refresh(List<string> log) : base(log)
            {
            }

            protected override void _Do() => _obj.Add("refresh@" + Where);
        }

        /// <summary>
        /// The value given to Enqueue is passed to ApplyTo along with the list.
        /// </summary>
        private class Paint : CallbackWithObject<List<string>, string>
        {
            public Paint(List<string> log) : base(log)
            {
            }

            protected override void ApplyTo(List<string> log, string colour) => log.Add(colour + "@" + Where);
        }

        [Fact]
        public void WorkDispatchedFromAWorkerRunsOnTheMainThreadInTheNextFrame()
        {
            AddClock();
            FrameDriver.Frame();
            var log = new List<string>();
            var refresh = new Refresh(log);
            var paint = new Paint(log);

            // Joining the worker makes sure all five items are queued before anything is checked.
            Assert.True(RunOnWorker(() =>
            {
                GameEvents.Callbacks.DispatchToMainThread(() => log.Add("action@" + Where));
                GameEvents.Callbacks.DispatchToMainThread(() => throw new InvalidOperationException("broken action"));
                new Shown(log).Enqueue();
                refresh.Enqueue();
                paint.Enqueue("red");
            }).Join(2000));
            Assert.Empty(log);
            Assert.True(refresh.Enqueued);

            // A failing action is logged and the others still run; callbacks run before actions.
            Expect("Unhandled exception in executing action of CallbackCollectionAction");
            FrameDriver.Frame();
            // Callbacks run in the order queued, all before the dispatched actions.
            Assert.Equal(new[] { "shown@main", "refresh@main", "red@main", "action@main" }, log);
            Assert.False(refresh.Enqueued);

            // On the main thread the work is done at once.
            log.Clear();
            paint.Enqueue("blue");
            GameEvents.Callbacks.DispatchToMainThread(() => log.Add("inline@" + Where));
            Assert.Equal(new[] { "blue@main", "inline@main" }, log);
            FrameDriver.Frame();
            // Work done at once on the main thread was not queued as well, so the next frame adds
            // nothing.
            Assert.Equal(2, log.Count);
        }
    }
}
