using System;
using System.Collections.Generic;
using SeltaVel.Core.IntegrationTests.Data;
using SeltaVel.Core.IntegrationTests.Manager;
using Requirements.IntegrationTests.GameData;

namespace Requirements.IntegrationTests
{
    /// <summary>
    /// A series of actions and tests to perform on a game.<br/><br/>
    /// You'll want to make a new class if you want a new one.
    /// </summary>
    public abstract class IntegrationTest : IIntegrationTest
    {
        /// <summary>
        /// The steps we have taken (or are taking) so far.
        /// </summary>
        public List<IStep> Steps { get; } = new List<IStep>();

        private int _step = 0; //The current step we are on in this run.

        private int _errorCount = 0; //How many errors have occured?

        private bool _kickedOffOnceAlready = false; //Have we been executed and have previous results we need to clear?

        public DataDictionary Data { get; } = new DataDictionary();

        private string _externalFailReason = null; //If another computer tells us to stop, this is where we store the reason.

        //Checking we have overridden something.
        public abstract string Description { get; }

        /// <summary>
        /// Add a step.
        /// </summary>
        public T AddStep<T>(T step) where T : IStep
        {
            Steps.Add(step);

            // Step.Data reads Test.Data, so the owner must be set before the step runs.
            step.Test = this;

            // Index equals the step's position in Steps. ServerCompletedStep and
            // ClientCompletedStep look steps up by this index.
            step.Index = Steps.Count - 1;

            return step;
        }

        /// <summary>
        /// Called the first time the test is kicked off by IntegrationTestManager.
        /// </summary>
        public virtual void OnKickedOff()
        {
            // An instance runs only once. The manager builds fresh instances for RunTest and for
            // queues so this does not throw.
            if (_kickedOffOnceAlready)
            {
                throw new Exception("Already kicked off, make a new one");
            }

            _kickedOffOnceAlready = true;
        }

        /// <summary>
        /// Do something when done?
        /// </summary>
        public virtual void OnFinished(TestCompletion result) { }

        /// <summary>
        /// Run through one pass of the test, a single step. Return false if the run is over.
        /// </summary>
        public TestCompletion Run(IPersonalTestResultDatabase personalDatabase, IGame game, ILogger logger = null)
        {
            // With no steps, every call returns NoSteps and nothing runs.
            if (Steps.Count == 0)
            {
                return TestCompletion.NoSteps;
            }

            // A stop reported by the other computer fails the test before the current step is run
            // again.
            if (_externalFailReason != null)
            {
                logger?.Append(_externalFailReason);
                return TestCompletion.Failed;
            }

            IStep stepObject = Steps[_step];

            StepCompletion completeness = stepObject.Run(personalDatabase, game, logger);

            // Continue repeats the same step on the next call. Failed counts an error and moves
            // on. FailedAndEnd ends the test without advancing.
            switch (completeness)
            {
                case StepCompletion.Continue:
                    break;
                case StepCompletion.Passed:
                    _step++;
                    break;
                case StepCompletion.FailedAndEnd:
                    return TestCompletion.Failed;
                case StepCompletion.Failed:
                    _errorCount++;
                    _step++;
                    break;
                default: throw new ArgumentOutOfRangeException();
            }

            if (Steps.Count > _step)
            {
                return TestCompletion.Running; //We have steps remaining.
            }

            // Example: three steps where one returned Failed and two Passed gives
            // CompleteWithErrors.
            if (_errorCount == 0)
            {
                return TestCompletion.Complete;
            }

            return TestCompletion.CompleteWithErrors;
        }

        public void ServerCompletedStep(int stepJustCompleted)
        {
            Steps[stepJustCompleted].ServerJustCompletedYou();
        }

        public void ClientCompletedStep(int stepJustCompleted)
        {
            Steps[stepJustCompleted].ClientCompletedStep();
        }

        public void OtherComputerReportsStop(string reason)
        {
            _externalFailReason = reason;
        }

        /// <summary>
        /// Must be a valid index into Steps, because Run indexes with it directly.
        /// </summary>
        public void MoveToStep(int step)
        {
            _step = step;
        }

        /// <summary>
        /// Goes to whichever step is current, not to a step chosen by index.
        /// </summary>
        public void ServerProvidesData(int dataId, byte[] data)
        {
            Steps[_step].ServerProvidesData(dataId,data);
        }
    }
}
