using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.IntegrationTests.Data;
using SeltaVel.Core.IntegrationTests.Manager;
using SeltaVel.Core.IntegrationTests.Verifiables;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Timing.Internal;
using Requirements.IntegrationTests.GameData;
using UnityEngine;

namespace Requirements.IntegrationTests.Manager
{
    /// <summary>
    /// A one-stop shop for creating and executing IIntegrationTasks.
    /// </summary>
    public class IntegrationTestManager
    {
        /// <summary>
        /// All the integration tasks in the game or editor.
        /// </summary>
        public List<IIntegrationTest> Tests { get; }

        public int TestCount { get => Tests.Count; }

        /// <summary>
        /// What test is currently running, if any.
        /// </summary>
        public RunData CurrentRun = null;

        /// <summary>
        /// When running a test queue, this controls it.
        /// </summary>
        public ICoroutineController QueueController { get; private set; } = null;

        /// <summary>
        /// Integration tests are ran in a coroutine, which is a function that continues where it left off every frame.
        /// That means it is 1 step per frame.<br/><br/>If we are unit testing, we can use the onExecuteTest delegate
        /// to intercept and keep going until the test is over.
        /// </summary>
        public Action<RunData, int> OnExecuteTestStep = null;
        public Action<ICoroutineController, int> OnExecuteQueueTest = null;

        public ILogger Logger = new SeltaVel.Core.IntegrationTests.Manager.Logger();

        //Just builds out the Tests list.
        public IntegrationTestManager()
        {
            // Master instances used for lookup and listing. RunTest and QueueUp run new
            // instances built from their types.
            Tests = Mirror.ConstructAllOfInterface<IIntegrationTest>().ToList();

            //Test filtering.
            //We have test presets that decide which tests appear in certain situations.
            bool debugBuild = false;

            // Outside the game this stays false, so developer-only tests are dropped.
            if (SeltaVel.Core.Constants.Get.IsInGame)
            {
                debugBuild = Debug.isDebugBuild;
            }

            // No attribute keeps the test. Otherwise a test is kept only when a flag matches:
            // VisualStudio while unit testing, Customers in game, Developers in a debug game
            // build. E.g. IncludeForDevelopers alone is dropped in a release build and in unit
            // tests.
            Tests.RemoveAll(t =>
            {
                UsageAttribute att = t.GetType().GetCustomAttribute<UsageAttribute>();

                if (att == null)
                {
                    return false; //Unfiltered.
                }

                if (att.Usage == TestUsage.Ignore)
                {
                    return true;
                }

                if (att.Usage.HasFlag(TestUsage.IncludeForVisualStudio))
                {
                    if (SeltaVel.Core.Constants.Get.IsUnitTesting)
                    {
                        return false;
                    }
                }

                if (att.Usage.HasFlag(TestUsage.IncludeForCustomers))
                {
                    if (SeltaVel.Core.Constants.Get.IsInGame)
                    {
                        return false;
                    }
                }

                if (att.Usage.HasFlag(TestUsage.IncludeForDevelopers))
                {
                    if (SeltaVel.Core.Constants.Get.IsInGame && debugBuild)
                    {
                        return false;
                    }
                }

                return true;
            });
        }

        /// <summary>
        /// Searches through the found tests and runs the one with this name.
        /// </summary>
        public bool RunTest(string typeName, IPersonalTestResultDatabase database, IGame game)
        {
            // Matches the full type name, namespace included.
            IIntegrationTest test = Tests.FirstOrDefault(t => t.GetType().FullName == typeName);

            if (test == null)
            {
                return false;
            }

            // A new instance, because OnKickedOff throws if the same instance is started twice.
            test = (IIntegrationTest)Activator.CreateInstance(test.GetType());

            return RunTest(test, database, game);
        }

        /// <summary>
        /// Searches through the found tests for this type, then runs that.
        /// </summary>
        public bool RunTest(Type type, IPersonalTestResultDatabase database, IGame game)
        {
            // Refuses while a test or a queue runs. Queued tests go through
            // RunTest(IIntegrationTest) directly instead.
            if (CurrentlyRunning || IsRunningQueue)
            {
                return false;
            }

            IIntegrationTest test = Tests.FirstOrDefault(t => t.GetType() == type);

            if (test == null)
            {
                return false;
            }

            // A new instance, because OnKickedOff throws if the same instance is started twice.
            test = (IIntegrationTest)Activator.CreateInstance(type);

            return RunTest(test, database, game);
        }

        //Is running a test, or not.
        public bool CurrentlyRunning => CurrentRun != null && !CurrentRun.Finished;
        public bool IsPaused => CurrentlyRunning && CurrentRun.IsPaused;

        //Run a particular test.
        public bool RunTest(IIntegrationTest test, IPersonalTestResultDatabase database, IGame game)
        {
            //In Game:
            if (SeltaVel.Core.Constants.Get.IsInGame)
            {
                if (!CurrentlyRunning)
                {
                    // RunInCoroutine reads CurrentRun only after its first yield, so assigning it
                    // after starting the coroutine is in time.
                    ICoroutineController controller = CoroutineLaunch.StartThisCoroutineAndReturnController(RunInCoroutine(test, database, game));

                    CurrentRun = new RunData(test, controller);

                    Logger.Append($"--Test {test.GetType().Name} kicked off--");

                    return true;
                }

                return false;
            }

            //Unit Testing:
            if (!CurrentlyRunning)
            {
                Logger.Append($"--Test {test.GetType().Name} kicked off--");
                // Runs the whole test before returning, so this call blocks until the test ends.
                RunInUnitTest(test, database, game);

                return true;
            }

            return false;
        }

        //Loop through all the steps in the test until complete and call the frame inspector
        //between each step so that it can make sure everything is working... and is paused
        //if something breaks.
        private void RunInUnitTest(IIntegrationTest test, IPersonalTestResultDatabase database, IGame game)
        {
            IEnumerator co = RunInCoroutine(test, database, game);

            // Must exist before the first MoveNext, since both the loop and the coroutine read it.
            CurrentRun = new RunData(test, new TestController());

            int frame = 0;

            //Loop through the coroutine like we did in game, sniffing each frame and stopping
            //when we get a failure or when the test ends normally.
            while (true)
            {
                // While paused, resume stays true and the loop repeats with rising frame numbers.
                // Inside this loop, only the OnExecuteTestStep callback gets a chance to resume
                // it.
                bool resume = true;

                // StopTest (from OnExecuteTestStep) clears CurrentRun: the run ends here.
                if (CurrentRun == null)
                {
                    break;
                }

                //Stay at this step if we're paused.
                if (!CurrentRun.IsPaused)
                {
                    //Move onto next step in the test.
                    resume = co.MoveNext();
                }

                // Called after every step, plus once more after the final MoveNext returns false.
                OnExecuteTestStep?.Invoke(CurrentRun, frame);

                //Done when step loop returns false.
                if (!resume)
                {
                    // CurrentRun is kept after stopping so its Result can still be read.
                    CurrentRun.Controller.Stop();

                    break;
                }

                frame++;
            }
        }


        /// <summary>
        /// What does the test do?
        /// </summary>
        private IEnumerator RunInCoroutine(IIntegrationTest test, IPersonalTestResultDatabase database, IGame game)
        {
            //OnKickedOff doesn't run locally or remotely because a test queue doesn't execute it in the coroutine that calls us.
            //We can't run it there since it's not part of the CurrentRun coroutine, so we have to have it here instead.

            AdvLogger.TestingModule.ResetFailingLogs();

            // Throws if this instance was already started, which ends the coroutine before any
            // step runs.
            test.OnKickedOff();

            // Leaves one frame between kickoff and the first step.
            yield return null;

            while (true)
            {
                TestCompletion result = test.Run(database,game, Logger);

                // Stays Running each frame until the test ends, then holds the final result.
                CurrentRun.Result = result;

                if (result == TestCompletion.Running)
                {
                    yield return null; //Don't hog the CPU, this is our run loop.
                }
                else
                {
                    //Done. Pass back the result.
                    Logger.Append($"-- finished with result {result}--");

                    // Receives NoSteps, Failed, Complete or CompleteWithErrors.
                    test.OnFinished(result);

                    yield break;
                }
            }
        }

        //Lets us grab the users results, and display them in the context of a particular page of the documentation.
        public List<Guid> StepIds(Type testType)
        {
            // Reads the master instance's steps. Returns null, not an empty list, when the type is
            // not a listed test.
            IIntegrationTest test = Tests.FirstOrDefault(t => t.GetType() == testType);

            if (test == null)
            {
                return null;
            }

            List<Guid> ids = new List<Guid>();

            foreach (IStep step in test.Steps)
            {
                step.VerificationData.AddVerificationIds(ids);
            }

            return ids;
        }

        /// <summary>
        /// Gets all the test steps for a particular requirement, and returns whether they have any.
        /// </summary>
        public bool GetTestStepsFor(Type requirementType, out ResultsForARequirement all)
        {
            all = null;

            foreach (IIntegrationTest test in Tests) //Go through the tests
            {
                foreach (IStep step in test.Steps) //Go through each step in the test.
                {
                    foreach (Verification verif in step.VerificationData.Verifications) //The step may have one or more requirements assigned.
                    {
                        foreach (Type type in verif.RequirementsVerified) //The list should only contain 1, but in case we add extras later on we need to accomodate it.
                        {
                            if (type == requirementType) //This is the one we want.
                            {
                                // Created only on the first match, so with no match all stays null
                                // and the method returns false.
                                all = all ?? new ResultsForARequirement();

                                all.StepResults.Add(new StepResultsForARequirement(step, verif));
                            }
                        }
                    }
                }
            }

            return all != null && all.StepResults.Count > 0;
        }

        public Queue<IIntegrationTest> GetNewQueue()
        {
            return new Queue<IIntegrationTest>();
        }

        public bool QueueUp(Type typeToQueue, ref Queue<IIntegrationTest> yourQueue)
        {
            //Use the master list of tasks to find what you asked for...
            IIntegrationTest test = Tests.FirstOrDefault(t => t.GetType() == typeToQueue);

            if (test == null)
            {
                return false;
            }

            //Create a new one since the first one is a master.
            test = (IIntegrationTest)Activator.CreateInstance(typeToQueue);

            // A fresh instance each time, so the same type can be queued more than once.
            yourQueue.Enqueue(test);

            return true;
        }

        public bool IsRunningQueue => !(QueueController == null || QueueController.State == CoroutineState.Finished);

        /// <summary>
        /// Runs all tasks in the queue back to back.
        /// </summary>
        public bool RunQueue(IPersonalTestResultDatabase database, IGame game, Queue<IIntegrationTest> yourQueue)
        {
            // The whole queue runs before returning, and this path returns false as well.
            if (SeltaVel.Core.Constants.Get.IsUnitTesting)
            {
                RunTestQueueInUnitTest(yourQueue,database,game);
            }
            else
            {
                // In game, a second queue is refused while one is running.
                if (!IsRunningQueue)
                {
                    QueueController = CoroutineLaunch.StartThisCoroutineAndReturnController(RunTestQueueInCoroutine(yourQueue, database, game));

                    return true;
                }
            }

            return false;
        }

        //Loop through a list of tests until done, then moveon to the next test in the queue.
        private void RunTestQueueInUnitTest(Queue<IIntegrationTest> tests, IPersonalTestResultDatabase database, IGame game)
        {
            IEnumerator co = RunTestQueueInCoroutine(tests,database,game);

            QueueController = new TestController();

            int frame = 0;

            //Loop through the coroutine like we did in game, sniffing each frame and stopping
            //when we get a failure or when the test ends normally.
            while (true)
            {
                bool resume = true;

                // Steps only while the controller reports Running. In any other state the frame
                // repeats, and OnExecuteQueueTest is where the state can be changed.
                if (QueueController.State == CoroutineState.Running)
                {
                    //Move onto next step in the test.
                    resume = co.MoveNext();
                }

                OnExecuteQueueTest?.Invoke(QueueController, frame);

                //Done when step loop returns false.
                if (!resume)
                {
                    QueueController.Stop();
                    break;
                }

                frame++;
            }
        }

        private IEnumerator RunTestQueueInCoroutine(Queue<IIntegrationTest> tests, IPersonalTestResultDatabase database, IGame game)
        {
            // An empty queue finishes at once.
            while (tests.Count > 0)
            {
                IIntegrationTest test = tests.Dequeue();

                //Run and then wait for the test to be run.
                RunTest(test, database, game);

                // In unit testing, RunTest finishes the whole test before returning, so the wait
                // below ends at once. If RunTest refused, nothing is running and the queue simply
                // moves on.
                yield return null;

                // Waits until the run finishes or StopTest clears CurrentRun.
                while (CurrentlyRunning)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// What do we say about the current status of the whole system?
        /// </summary>
        public string GetStatus()
        {
            string text = "Test runner status:" + 
                          $"\n\t-{(CurrentlyRunning ? "Executing a test" : "Currently idle")}." +
                          $"\n\r-{(IsRunningQueue ? "Running a queue of tasks" : "No queue in progress")}" +
                          $"\n\t-{Logger.LastMessage}";

            return text;
        }

        public bool StopTest()
        {
            if (CurrentlyRunning)
            {
                CurrentRun.Stop();
                // Cleared so CurrentlyRunning turns false and a waiting queue moves to its next
                // test.
                CurrentRun = null;

                Logger.Append("--Test manually cancelled--");

                return true;
            }

            return false;
        }

        public bool PauseTest()
        {
            if (CurrentlyRunning)
            {
                // Returns true whenever a test is running, even if the run refused to pause; only
                // the log line differs.
                if (CurrentRun.Pause())
                {
                    Logger.Append("--Test manually paused--");
                    return true;
                }

                Logger.Append("[Test did not manually pause]");

                return true;
            }

            return false;
        }

        public bool ResumeTest()
        {
            if (CurrentlyRunning)
            {
                // Same as pausing: true whenever a test is running, whether or not it resumed.
                if (CurrentRun.Resume())
                {
                    Logger.Append("--Test manually resumed--");
                    return true;
                }

                Logger.Append("[Test did not manually resume]");

                return true;
            }

            return false;
        }

        public void ServerSaysMoveOn(int stepJustCompleted)
        {
            // Messages that arrive while no test is running are dropped.
            if (CurrentlyRunning)
            {
                CurrentRun.CurrentTest.ServerCompletedStep(stepJustCompleted);
            }
        }

        public void ClientSaysMoveOn(int stepJustCompleted)
        {
            if (CurrentlyRunning)
            {
                CurrentRun.CurrentTest.ClientCompletedStep(stepJustCompleted);
            }
        }

        public void ClientSaysEndTest(string reason)
        {
            if (CurrentlyRunning)
            {
                // The test reports Failed on its next Run, with this reason logged.
                CurrentRun.CurrentTest.OtherComputerReportsStop(reason);
            }
        }

        /// <summary>
        /// Handled exactly like a stop from the client.
        /// </summary>
        public void ServerSaysEndTest(string reason)
        {
            if (CurrentlyRunning)
            {
                CurrentRun.CurrentTest.OtherComputerReportsStop(reason);
            }
        }

        public void ServerSendsData(int dataId, byte[] data)
        {
            if (CurrentlyRunning)
            {
                CurrentRun.CurrentTest.ServerProvidesData(dataId, data);
            }
        }
    }
}
