using System.Collections.Generic;
using SeltaVel.Core.IntegrationTests.Manager;

namespace Requirements.IntegrationTests
{
    /// <summary>
    /// What IntegrationTestManager finds by reflection and runs one Run call per frame.
    /// </summary>
    public interface IIntegrationTest
    {
        List<IStep> Steps { get; }

        void OnKickedOff();

        void OnFinished(TestCompletion result);

        TestCompletion Run(IPersonalTestResultDatabase personalDatabase, IGame game, ILogger logger);

        void ServerCompletedStep(int stepJustCompleted);

        void ClientCompletedStep(int stepJustCompleted);

        void OtherComputerReportsStop(string reason);

        void ServerProvidesData(int dataId, byte[] data);
    }
}
