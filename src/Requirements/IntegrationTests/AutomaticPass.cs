/*
 * A test step that needs no user action: every RunInternal call passes at once, with no waiting.
 */
using System;
using SeltaVel.Core.IntegrationTests.Data;
using SeltaVel.Core.IntegrationTests.Steps.Context;
using Newtonsoft.Json;
using Requirements.IntegrationTests.GameData;

namespace Requirements.IntegrationTests
{
    /// <summary>
    /// This will simply do nothing and pass. No user intervention required.
    /// </summary>
    public class AutomaticPass : Step
    {
        protected override IStepContext ContextGetter => new StepContext("Automatic pass from AutomaticPass step.");

        public AutomaticPass(Guid stepGuid, params Type[] requirements) : base(stepGuid, requirements) { }

        //Pass
        public override StepCompletion RunInternal(out string failText)
        {
            // Step.Run logs this text and records it as the pass comment, so it also serves as the
            // pass message.
            failText = "Automatic pass";

            return StepCompletion.Passed;
        }
    }
}
