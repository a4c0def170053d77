using System;
using SeltaVel.Core.IntegrationTests.Data;
using SeltaVel.Core.IntegrationTests.Manager;
using SeltaVel.Core.IntegrationTests.Steps.Context;
using SeltaVel.Core.IntegrationTests.Verifiables;
using SeltaVel.Core.Logger;
using Requirements.IntegrationTests.GameData;

namespace Requirements.IntegrationTests
{
    /// <summary>
    /// A game action that can be verified by the end user.<br/><br/>
    /// You can make your own by implementing IStep, or modify this one - extend this or copy it whatever.
    /// </summary>
    public abstract class Step : IStep
    {
        //Used for running the steps within a parent IntegrationTest.
        public enum State
        {
            Idle, Started, Ended
        }

        public bool Skippable { get; set; } = false;

        public string Description { get; set; } = "";

        public int Index { get; set; } = 0;

        public RequirementVerification VerificationData { get; } = new RequirementVerification();

        public DataDictionary Data => Test.Data;

        public IntegrationTest Test { get; set; }

        protected virtual IStepContext ContextGetter => new Dummy();

        public IStepContext UserDefinedContext { get; set; } = null;

        public IStepContext StepContext
        {
            get
            {
                if (UserDefinedContext != null)
                {
                    return UserDefinedContext;
                }

                if (_contextGetterCache != null)
                {
                    return _contextGetterCache;
                }

                // Built once and cached, because ContextGetter creates a new object on every read.
                // A UserDefinedContext set later still takes priority.
                _contextGetterCache = ContextGetter;

                return _contextGetterCache;
            }
        }

        public virtual string GetDescription(string comment)
        {
            return StepContext.FormComment(comment);
        }

        private IStepContext _contextGetterCache = null;

        public State _state = State.Idle;    //What state have we performed?

        public int RunInternalCounter = 0;   //How many times have we ran RunInternal?

        protected Step(Guid stepID, params Type[] requirements)
        {
            VerificationData.Add(-1,stepID,requirements);
        }

        //Reserved for plugin makers who are doing some dynamic loading.
        protected Step() {}

        //All the awkward bits is filtered out in the interface to make it easy to implement.
        public virtual void OnStepStarts() { }
        public virtual void OnStepEnds() {}
        /// <summary>
        /// Steps that coordinate over the network must override these. The defaults throw when
        /// IntegrationTest forwards a message to them.
        /// </summary>
        public virtual void ServerJustCompletedYou() { throw new NotSupportedException(); }
        public virtual void ClientCompletedStep() { throw new NotSupportedException(); }
        public virtual void ServerProvidesData(int dataId, byte[] data) { throw new NotSupportedException(); }
        public abstract StepCompletion RunInternal(out string failText);

        /// <summary>
        /// Our logic to see if we can continue.
        /// </summary>
        public StepCompletion Run(IPersonalTestResultDatabase personalDatabase, IGame game, ILogger logger = null)
        {
            // Runs on every call, not only the first.
            VerificationData.Prepare(personalDatabase,game);

            // OnStepStarts fires once per step, on the first call only.
            if (_state == State.Idle)
            {
                OnStepStarts();

                _state = State.Started;
            }

            StepCompletion completeness;

            string failText = "";

            try
            {
                completeness = RunInternal(out failText);
            }
            catch (Exception e)
            {
                // An exception ends the whole test, and its text becomes the reason.
                completeness = StepCompletion.FailedAndEnd;
                failText = e.ToString();
            }

            //Fail is overriden by buggy behaviour.
            if (AdvLogger.TestingModule.ErrorCount > 0)
            {
                // Any error logged through the testing module overrides even a pass. The manager
                // resets these logs only at kickoff, so an error from an earlier step also ends
                // this one. The first failing log becomes the reason.
                completeness = StepCompletion.FailedAndEnd;
                failText = AdvLogger.TestingModule.FailingLogs[0].ToString();
            }

            // Counts every call, including ones that return Continue.
            RunInternalCounter++;

            logger?.Append(failText);

            // Continue and FailedAndEnd record nothing and leave the state at Started, so
            // OnStepEnds never fires for them.
            if (completeness == StepCompletion.Passed || completeness == StepCompletion.Failed)
            {
                if (completeness == StepCompletion.Passed)
                {
                    RecordPass(failText);
                }
                else if (completeness == StepCompletion.Failed)
                {
                    RecordFail(failText);
                }

                OnStepEnds();

                _state = State.Ended;
            }
            return completeness;
        }

        private void RecordFail(string failText)
        {
            VerificationData.FailAllUnchecked(failText);
        }

        private void RecordPass(string passText)
        {
            VerificationData.PassAllUnchecked(passText);
        }
    }
}
