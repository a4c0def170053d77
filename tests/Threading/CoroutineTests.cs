/*
 * Checks CoroutineLaunch against CoroutineRunner.i, the runner it starts work on. The constructor
 * and Dispose set that runner to null, so each test starts and ends with none. Counting adds one
 * to _steps each step, forever; Failing throws on its second step; and EndAfterAFrame calls its
 * action on its second step. Frames are stepped with FrameDriver.
 */
using System;
using System.Collections;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Timing.Internal;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Threading
{
    /// <summary>Job 7: coroutines started through CoroutineLaunch on the scene's CoroutineRunner.</summary>
    public class CoroutineTests : ThreadingWorld
    {
        private int _steps;

        private IEnumerator Counting()
        {
            while (true)
            {
                _steps++;
                yield return null;
            }
        }

        private static IEnumerator Failing()
        {
            yield return null;
            throw new InvalidOperationException("routine broke");
        }

        public CoroutineTests()
        {
            // CoroutineRunner.i is static, so a runner left by an earlier test is cleared.
            CoroutineRunner.i = null;
        }

        public override void Dispose()
        {
            CoroutineRunner.i = null;
            base.Dispose();
        }

        [Fact]
        public void LaunchesNothingWithoutARunnerThenRunsControlledAndDelayedWorkOnItsFrames()
        {
            // Without a runner, no controller is returned.
            Assert.Null(CoroutineLaunch.StartThisCoroutineAndReturnController(Counting()));
            CoroutineLaunch.StartThisCoroutine(Counting());
            CoroutineLaunch.Invoke(() => _steps = 100, 0f);
            FrameDriver.Frames(2);
            // With no runner, nothing ran; a zero-delay Invoke would have set _steps to 100.
            Assert.Equal(0, _steps);

            // The first runner to wake is the one used.
            var runner = new GameObject("runner").AddComponent<CoroutineRunner>();
            new GameObject("second runner").AddComponent<CoroutineRunner>();
            Assert.Same(runner, CoroutineRunner.i);

            // The first step runs at once, then one step a frame; a pause holds it, a stop ends it.
            CoroutineController controller = CoroutineLaunch.StartThisCoroutineAndReturnController(Counting());
            Assert.Equal(CoroutineState.Running, controller.State);
            // 1 comes from the step at launch; two frames add one each, giving 3.
            Assert.Equal(1, _steps);
            FrameDriver.Frames(2);
            Assert.Equal(3, _steps);
            controller.Pause();
            FrameDriver.Frames(2);
            Assert.Equal(3, _steps);
            Assert.Equal(CoroutineState.Paused, controller.State);
            controller.Resume();
            FrameDriver.Frame();
            // Once resumed, one frame adds one step: 4.
            Assert.Equal(4, _steps);
            controller.Stop();
            FrameDriver.Frames(2);
            Assert.Equal(4, _steps);
            Assert.Equal(CoroutineState.Finished, controller.State);

            // A routine that throws ends Finished.
            CoroutineController failing = CoroutineLaunch.StartThisCoroutineAndReturnController(Failing());
            FrameDriver.Frame();
            // The launch step yields, and the frame then runs the step that throws.
            Assert.Equal(CoroutineState.Finished, failing.State);

            // A plain coroutine, and an action after 0.1 s of game time.
            bool ended = false;
            CoroutineLaunch.StartThisCoroutine(EndAfterAFrame(() => ended = true));
            bool invoked = false;
            CoroutineLaunch.Invoke(() => invoked = true, 0.1f);
            FrameDriver.Frame(0.04f);
            // The plain coroutine ends on the first frame's step.
            Assert.True(ended);
            FrameDriver.Frame(0.04f);
            Assert.False(invoked);
            FrameDriver.Frame(0.04f);
            // 0.04 and 0.08 s are short of 0.1; the third frame, at 0.12 s, calls the action.
            Assert.True(invoked);
        }

        private static IEnumerator EndAfterAFrame(Action end)
        {
            yield return null;
            end();
        }
    }
}
