/*
 * Links one step and one of its verifications to that verification's MasterResult, which stays
 * null until it is set from outside.
 */
using Requirements.IntegrationTests.GlobalDatabase;
using SeltaVel.Core.IntegrationTests.Verifiables;
using System;

namespace Requirements.IntegrationTests.Manager
{
    public class StepResultsForARequirement
    {
        private IStep Step;
        private Verification _verification;

        public StepResultsForARequirement(IStep step, Verification v)
        {
            Step = step;
            _verification = v;
        }
        public bool HasResults => MasterResults != null;
        /// <summary>
        /// The verification id is the key GlobalTestResultDatabase uses to look up master results.
        /// </summary>
        public Guid StepId => _verification.VerificationId;
        public MasterResult MasterResults { get; set; }

        /// <summary>
        /// Passes either a placeholder or the master summary into the step's description, then
        /// names the test's type.
        /// </summary>
        public string GetResultString()
        {
            if (!HasResults)
            {
                return "Step:" + Step.GetDescription("[No result]") + "\nTest: "+Step.Test.GetType().Name;
            }
            return "Step:" + Step.GetDescription(MasterResults.GetResultString()) + "\nTest: "+ Step.Test.GetType().Name;
        }
    }
}
