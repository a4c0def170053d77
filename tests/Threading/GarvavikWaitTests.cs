using System.Diagnostics;
using System.Threading;
using Garvavik.Threading.Internal;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Threading
{
    /// <summary>Job 6: worker threads wait for frames and seconds, with MainThreadDispatchHelper pumping the frame count.</summary>
    public class GarvavikWaitTests : ThreadingWorld
    {
        [Fact]
        public void WorkersWaitForTheNextFrameOrForSecondsAndTheMainThreadNeverSleeps()
        {
            new GameObject("dispatch").AddComponent<MainThreadDispatchHelper>();
            FrameDriver.Frame();

            // The main thread is never put to sleep.
            Expect("Its not allowed to put the MainThread to sleep!", 2);
            var watch = Stopwatch.StartNew();
            new ThreadWaitForNextFrame();
            new ThreadWaitForSeconds(5f);
            Assert.True(watch.ElapsedMilliseconds < 1000);

            // A worker waiting for the next frame is let go by that frame and not before.
            var waiting = new ManualResetEventSlim();
            var released = new ManualResetEventSlim();
            RunOnWorker(() =>
            {
                waiting.Set();
                new ThreadWaitForNextFrame(1);
                released.Set();
            });
            Assert.True(waiting.Wait(2000));
            Assert.False(released.Wait(40));
            FrameDriver.Frame();
            Assert.True(released.Wait(2000));

            // No frames to wait for: back at once.
            Assert.True(RunOnWorker(() => new ThreadWaitForNextFrame(0, 1000)).Join(500));

            // Seconds are wall-clock time on the worker.
            long slept = -1;
            Assert.True(RunOnWorker(() =>
            {
                var w = Stopwatch.StartNew();
                new ThreadWaitForSeconds(0.05f);
                slept = w.ElapsedMilliseconds;
            }).Join(2000));
            Assert.InRange(slept, 45, 1000);
        }
    }
}
