using SeltaVel.Core.IntegrationTests.Manager;
using SeltaVel.Core.IntegrationTests.Verifiables;

namespace Requirements.IntegrationTests
{
    /// <summary>
    /// One step of an IntegrationTest, run once per call until it returns something other than Continue.
    /// </summary>
    public interface IStep
    {
        IntegrationTest Test { get; set; }

        int Index { get; set; }

        RequirementVerification VerificationData { get; }

        StepCompletion Run(IPersonalTestResultDatabase personalDatabase, IGame game, ILogger logger);

        string GetDescription(string comment);

        void ServerJustCompletedYou();

        void ClientCompletedStep();

        void ServerProvidesData(int dataId, byte[] data);
    }
}
