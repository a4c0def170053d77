/*
 * Checks IntegrationTestManager against the sample tests in this folder: which tests it lists,
 * running one by name or type, queues, pause, resume and stop, and how a throwing or error-logging
 * step ends a run. In unit-test mode RunTest and RunQueue have finished by the time they return,
 * so the asserts that follow read the final result, and OnExecuteTestStep is the only way to act
 * mid-run. In game (StartGame) RunTest only starts a coroutine on CoroutineRunner, and FrameDriver
 * advances it one step call per frame. The constructor and Dispose set and restore the static
 * state the manager reads, so each test starts from the same flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Requirements.IntegrationTests;
using Requirements.IntegrationTests.GameData;
using Requirements.IntegrationTests.Manager;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing.Internal;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.IntegrationTests
{
    /// <summary>
    /// Each test sets and restores the runner's static state: the unit-test flag,
    /// CoroutineRunner.i and AdvLogger's failing logs.
    /// </summary>
    public class IntegrationTestManagerTests : IDisposable
    {
        /// <summary>
        /// Read before the constructor overwrites the flag, so Dispose can put back whatever value
        /// was there before.
        /// </summary>
        private readonly bool _wasUnitTesting = SeltaVel.Core.Constants.Get.IsUnitTesting;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty folder, which
        /// Dispose deletes.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "itest_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every run records this version against its results.
        /// </summary>
        private readonly IGame _game = new Game(new Version(1, 4, 2, 0));
        /// <summary>
        /// Set only by StartGame, so it stays null for unit-test-mode tests and Dispose skips it.
        /// </summary>
        private GameObject _runnerObject;

        public IntegrationTestManagerTests()
        {
            SeltaVel.Core.Constants.Get.IsUnitTesting = true;
            // Clears any failing logs left from earlier, so an error logged before this test
            // cannot end one of its runs.
            AdvLogger.TestingModule.ResetFailingLogs();
        }

        public void Dispose()
        {
            // The runner object is destroyed before the static is cleared, so no coroutine is left
            // running for the next test.
            if (_runnerObject != null)
                UnityEngine.Object.DestroyImmediate(_runnerObject);
            CoroutineRunner.i = null;
            AdvLogger.TestingModule.ResetFailingLogs();
            SeltaVel.Core.Constants.Get.IsUnitTesting = _wasUnitTesting;
            // Directory.Delete throws when the folder is missing, hence the check.
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        private PersonalTestResultDatabase NewDatabase()
        {
            // A new author Guid each time, so two databases made in one test never share a file.
            return new PersonalTestResultDatabase(_folder, Guid.NewGuid(), "Tester", PersonalTestResultDatabase.Instruction.Temporary);
        }

        /// <summary>In game, tests run on the scene's CoroutineRunner, stepped by the frame driver.</summary>
        private void StartGame()
        {
            // With the flag false the manager runs tests as coroutines rather than to completion
            // inside RunTest.
            SeltaVel.Core.Constants.Get.IsUnitTesting = false;
            // The static is cleared before the component is added, so a runner left over from
            // another test is not used.
            CoroutineRunner.i = null;
            _runnerObject = new GameObject("Runner");
            _runnerObject.AddComponent<CoroutineRunner>();
        }

        private static string[] SampleNames(IntegrationTestManager manager)
        {
            // Only tests from the samples' assembly are kept, and they are sorted ordinally, so
            // the expected arrays stay fixed even if other tests are listed.
            return manager.Tests.Where(t => t.GetType().Assembly == typeof(DriveTest).Assembly)
                .Select(t => t.GetType().Name).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        private static int Calls(IIntegrationTest test, int step)
        {
            // Reads how many times RunInternal has run on that step; the cast throws if the step
            // is not a Step.
            return ((Step)test.Steps[step]).RunInternalCounter;
        }

        [Fact]
        public void FindsTestsByReflectionAndRunsOneByNameOrByType()
        {
            var manager = new IntegrationTestManager();
            var db = NewDatabase();

            // The manager finishes the run before returning, so CurrentlyRunning is already false.
            // DriveTest's failing second step gives CompleteWithErrors rather than Failed.
            Assert.True(manager.RunTest(typeof(DriveTest).FullName, db, _game));
            Assert.False(manager.CurrentlyRunning);
            Assert.Equal(TestCompletion.CompleteWithErrors, manager.CurrentRun.Result);
            // A run by name also runs a new instance rather than the listed one.
            Assert.NotSame(manager.Tests.Single(t => t is DriveTest), manager.CurrentRun.CurrentTest);
            Assert.True(manager.RunTest(typeof(DriveTest).FullName, db, _game));
            Assert.Equal(TestCompletion.CompleteWithErrors, manager.CurrentRun.Result);

            // By type, a new instance runs, so the listed one can be run again.
            Assert.True(manager.RunTest(typeof(DriveTest), db, _game));
            Assert.Equal(TestCompletion.CompleteWithErrors, manager.CurrentRun.Result);
            Assert.NotSame(manager.Tests.Single(t => t is DriveTest), manager.CurrentRun.CurrentTest);
            // Three runs but two results: results are keyed by step Guid
            // (Results[DriveTest.WheelsId]), so repeat runs overwrite the wheels and brakes
            // entries.
            Assert.Equal(2, db.ResultCount);

            // An unknown name is refused, and DevelopersTest is refused by type because it is not
            // listed in unit-test mode.
            Assert.False(manager.RunTest("No.Such.Test", db, _game));
            Assert.False(manager.RunTest(typeof(DevelopersTest), db, _game));
        }

        [Fact]
        public void UsageDecidesWhichTestsAreListedInUnitTestsAndInGame()
        {
            // Unit tests: VisualStudio tests and unmarked ones; Ignore drops a test only when alone.
            Assert.Equal(new[] { "DriveTest", "EngineTest", "HornTest", "IgnoreMixedTest", "LightsTest" }, SampleNames(new IntegrationTestManager()));

            // A release game (the stand-in is not a debug build): customer tests and unmarked ones.
            SeltaVel.Core.Constants.Get.IsUnitTesting = false;
            // Here IgnoreMixedTest drops out, since its VisualStudio flag no longer applies.
            // DevelopersTest appears in neither list.
            Assert.Equal(new[] { "CustomersTest", "LightsTest" }, SampleNames(new IntegrationTestManager()));
        }

        [Fact]
        public void QueueRunsEachQueuedTestInTurn()
        {
            var manager = new IntegrationTestManager();
            var db = NewDatabase();
            var queue = manager.GetNewQueue();
            Assert.True(manager.QueueUp(typeof(DriveTest), ref queue));
            Assert.True(manager.QueueUp(typeof(LightsTest), ref queue));
            // IgnoredTest is not listed, so it cannot be queued.
            Assert.False(manager.QueueUp(typeof(IgnoredTest), ref queue));

            var started = new List<string>();
            manager.OnExecuteTestStep = (run, frame) =>
            {
                // Frame 0 is each test's first call, so recording there gives the order in which
                // the tests start.
                if (frame == 0)
                    started.Add(run.CurrentTest.GetType().Name);
            };
            // In unit-test mode the whole queue runs before this returns and empties the list
            // passed in.
            manager.RunQueue(db, _game, queue);

            Assert.Equal(new[] { "DriveTest", "LightsTest" }, started);
            Assert.Empty(queue);
            Assert.False(manager.IsRunningQueue);
            // CurrentRun is the last test's run: LightsTest completed cleanly, even though
            // DriveTest before it ended with errors.
            Assert.Equal(TestCompletion.Complete, manager.CurrentRun.Result);
            // Wheels and brakes from the first test, lights from the second.
            Assert.Equal(3, db.ResultCount);
        }

        [Fact]
        public void PauseHoldsTheUnitTestRunUntilResumed()
        {
            var manager = new IntegrationTestManager();
            var pausedFrames = new List<int>();
            manager.OnExecuteTestStep = (run, frame) =>
            {
                // Pausing at frame 0 and resuming at frame 3 makes frames 1, 2 and 3 the paused
                // ones.
                if (run.IsPaused)
                    pausedFrames.Add(frame);
                if (frame == 0)
                    Assert.True(manager.PauseTest());
                if (frame == 3)
                    Assert.True(manager.ResumeTest());
            };

            Assert.True(manager.RunTest(typeof(DriveTest), NewDatabase(), _game));

            // Frame 0 kicks off; 1-3 hold; 4 runs the passing step and 5 the failing one.
            Assert.Equal(new[] { 1, 2, 3 }, pausedFrames);
            Assert.Equal(TestCompletion.CompleteWithErrors, manager.CurrentRun.Result);
            // The paused frames never called the step: the passing step ran once, at frame 4.
            Assert.Equal(1, Calls(manager.CurrentRun.CurrentTest, 0));
            Assert.Contains("--Test manually paused--", manager.Logger.Print());
            Assert.Contains("--Test manually resumed--", manager.Logger.Print());
        }

        [Fact]
        public void StopFromTheStepCallbackEndsTheUnitTestRun()
        {
            var manager = new IntegrationTestManager();
            var db = NewDatabase();
            manager.OnExecuteTestStep = (run, frame) =>
            {
                // Stopping at frame 1 comes after that frame's step call, so the wheels result is
                // already recorded.
                if (frame == 1)
                    Assert.True(manager.StopTest());
            };

            Assert.True(manager.RunTest(typeof(DriveTest), db, _game));

            // Frame 1 ran the passing step; the failing one never ran.
            Assert.False(manager.CurrentlyRunning);
            Assert.Equal(1, db.ResultCount);
            // Only the passing wheels step was recorded, and the brakes entry never was.
            Assert.True(db.Data.Results[DriveTest.WheelsId].Pass);
            Assert.Equal("--Test manually cancelled--", manager.Logger.LastMessage);
        }

        [Fact]
        public void InGameTheTestRunsAsACoroutineOneCallPerFrame()
        {
            StartGame();
            var manager = new IntegrationTestManager();
            var db = NewDatabase();

            // In game RunTest returns at once with the test still running.
            Assert.True(manager.RunTest(typeof(LightsTest), db, _game));
            Assert.True(manager.CurrentlyRunning);
            // A second test is refused while one is running.
            Assert.False(manager.RunTest(typeof(CustomersTest), db, _game));

            // The lights step returns Continue twice, then passes on the third frame.
            FrameDriver.Frames(2);
            // WaitStep compares its call counter with 2. Counters 0 and 1 return Continue, so
            // nothing is recorded yet.
            Assert.True(manager.CurrentlyRunning);
            Assert.Equal(TestCompletion.Running, manager.CurrentRun.Result);
            Assert.Equal(0, db.ResultCount);

            // On the third call the counter is 2, which is not below 2, so the step passes and the
            // test completes.
            FrameDriver.Frame();
            Assert.False(manager.CurrentlyRunning);
            Assert.Equal(TestCompletion.Complete, manager.CurrentRun.Result);
            Assert.True(db.Data.Results[LightsTest.LightsId].Pass);
        }

        [Fact]
        public void InGamePauseHoldsTheCoroutineAndStopEndsIt()
        {
            StartGame();
            var manager = new IntegrationTestManager();
            var db = NewDatabase();
            Assert.True(manager.RunTest(typeof(LightsTest), db, _game));
            IIntegrationTest test = manager.CurrentRun.CurrentTest;

            // Pausing before any frame runs means the three frames below never reach the step.
            Assert.True(manager.PauseTest());
            Assert.True(manager.IsPaused);
            FrameDriver.Frames(3);
            Assert.Equal(0, Calls(test, 0));

            Assert.True(manager.ResumeTest());
            FrameDriver.Frame();
            // One frame after resuming gives exactly one call.
            Assert.Equal(1, Calls(test, 0));

            // Stop ends the coroutine at once: later frames add no calls, and the step's Continue
            // left nothing recorded.
            Assert.True(manager.StopTest());
            Assert.False(manager.CurrentlyRunning);
            FrameDriver.Frames(3);
            Assert.Equal(1, Calls(test, 0));
            Assert.Equal(0, db.ResultCount);
        }

        [Theory]
        [InlineData(typeof(HornTest), "System.InvalidOperationException: horn wire cut")]
        [InlineData(typeof(EngineTest), "Engine overheated [Error]")]
        public void AStepThatThrowsOrLogsAnErrorEndsTheTestWithItsReasonLogged(Type testType, string reason)
        {
            var manager = new IntegrationTestManager();
            var db = NewDatabase();

            // HornTest's step throws and EngineTest's step logs an error through AdvLogger. Both
            // runs end as Failed, with the exception text or the logged message as the reason.
            Assert.True(manager.RunTest(testType, db, _game));

            Assert.Equal(TestCompletion.Failed, manager.CurrentRun.Result);
            Assert.Contains(reason, manager.Logger.Print());
            // Ending the test records nothing, and the step after it never runs.
            Assert.Equal(0, db.ResultCount);
            // Step 1 is the AutomaticPass that follows the faulty step, and it has zero calls.
            Assert.Equal(0, Calls(manager.CurrentRun.CurrentTest, 1));
        }
    }
}
