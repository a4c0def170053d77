/*
 * Checks the result databases. A run writes each tester's results to a "<author Guid>.results"
 * file under the streaming folder's IntegrationTests folder. An InGame GlobalTestResultDatabase
 * absorbs those files and answers per requirement, per step and per test. It also loads a
 * Master.masterresults file from the same folder. The constructor points Constants at temporary
 * Documents and Streaming folders, and Dispose restores the unit-test flag and game name and then
 * deletes everything written.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Requirements.IntegrationTests;
using Requirements.IntegrationTests.GameData;
using Requirements.IntegrationTests.Manager;
using SeltaVel.Core.JsonPlus;
using UnityEngine;
using Xunit;
using GlobalTestResultDatabase = Requirements.IntegrationTests.GlobalDatabase.GlobalTestResultDatabase;
using MasterFile = Requirements.IntegrationTests.GlobalDatabase.SavedData;
using MasterResult = Requirements.IntegrationTests.GlobalDatabase.MasterResult;

namespace SeltaVel.Core.Tests.IntegrationTests
{
    public class TestResultDatabaseTests : IDisposable
    {
        private readonly bool _wasUnitTesting = SeltaVel.Core.Constants.Get.IsUnitTesting;
        /// <summary>
        /// Captured so Dispose can restore the real game name after Initialise has replaced it.
        /// </summary>
        private readonly string _gameName = SeltaVel.Core.Constants.Get.Game.GameName;
        private readonly string _root = Path.Combine(Path.GetTempPath(), "itest_" + Guid.NewGuid().ToString("N"));
        private readonly string _streaming;
        private readonly string _resultsFolder;

        /// <summary>
        /// The InGame global database reads the IntegrationTests folder of the game's streaming
        /// folder, which is where each tester's file is written too.
        /// </summary>
        public TestResultDatabaseTests()
        {
            SeltaVel.Core.Constants.Get.IsUnitTesting = true;
            _streaming = Path.Combine(_root, "Streaming");
            _resultsFolder = Path.Combine(_streaming, "IntegrationTests");
            // Only Streaming is created here: the testers' files and the master file end up under
            // it.
            Directory.CreateDirectory(_streaming);
            SeltaVel.Core.Constants.Get.Initialise("ITest", Path.Combine(_root, "Documents"), _streaming);
        }

        public void Dispose()
        {
            SeltaVel.Core.Constants.Get.IsUnitTesting = _wasUnitTesting;
            // Only the name can be put back: PermanentPaths keeps the deleted folders.
            SeltaVel.Core.Constants.Get.Initialise(_gameName, null, null);
            if (Directory.Exists(_root))
                Directory.Delete(_root, true);
        }

        private PersonalTestResultDatabase Tester(Guid id, string name)
        {
            // Fresh starts the tester's file empty, even when a file for that author already
            // exists.
            return new PersonalTestResultDatabase(_streaming, id, name, PersonalTestResultDatabase.Instruction.Fresh);
        }

        private static GlobalTestResultDatabase Absorbed()
        {
            // A new InGame database each call, absorbed right away, so it reflects the testers'
            // files as they are at that moment.
            var global = new GlobalTestResultDatabase(DatabaseType.InGame);
            global.AbsorbResults();
            return global;
        }

        private static IGame At(int major, int minor)
        {
            return new Game(new Version(major, minor));
        }

        [Fact]
        public void ARunsResultsAreReadBackFromTheTestersFileAndTheMasterDatabase()
        {
            var author = Guid.NewGuid();
            var manager = new IntegrationTestManager();
            Assert.True(manager.RunTest(typeof(DriveTest), Tester(author, "Alice"), new Game(new Version(1, 4, 2, 0))));

            // The file is named by the author's Guid; the one-argument constructor reads it back.
            var fromFile = new PersonalTestResultDatabase(Path.Combine(_resultsFolder, author + ".results")).Data;
            Assert.Equal("Alice", fromFile.AuthorReadableName);
            Assert.Equal(2, fromFile.Results.Count);
            Assert.True(fromFile.Results[DriveTest.WheelsId].Pass);
            // The AutomaticPass step records this fixed comment.
            Assert.Equal("Automatic pass", fromFile.Results[DriveTest.WheelsId].Comment);
            Assert.False(fromFile.Results[DriveTest.BrakesId].Pass);
            Assert.Equal(DriveTest.BrakeFailText, fromFile.Results[DriveTest.BrakesId].Comment);
            // The version recorded is the one passed to RunTest, not a value taken from Constants.
            Assert.Equal(new Version(1, 4, 2, 0), fromFile.Results[DriveTest.BrakesId].GameVersion);

            GlobalTestResultDatabase global = Absorbed();
            Assert.True(global.GetResultsFor(typeof(WheelsTurn), out ResultsForARequirement wheels));
            Assert.True(wheels.IsPassed());
            Assert.True(global.GetResultsFor(typeof(BrakesHold), out ResultsForARequirement brakes));
            Assert.True(brakes.IsFailed());
            // The result string joins the step's pass and fail text with the name of the test that
            // owns the step.
            Assert.Equal("Step:0 passes and 1\nFAIL:" + DriveTest.BrakeFailText + "\nTest: DriveTest", brakes.StepResults[0].GetResultString());
            // One failed step makes the whole test red.
            Assert.Equal(Color.red, global.HasTestPassed(new DriveTest()));
        }

        [Fact]
        public void TheMasterFileAnswersTheSameAfterItIsSavedAndLoadedAgain()
        {
            var alice = Tester(Guid.NewGuid(), "Alice");
            alice.RecordPass(DriveTest.WheelsId, At(2, 0), typeof(WheelsTurn), "rolled");
            alice.RecordFail(DriveTest.BrakesId, At(2, 0), typeof(BrakesHold), "faded");
            GlobalTestResultDatabase global = Absorbed();

            // Save writes only the VisualStudio database, whose folder is the StreamingAssets
            // checkout beside the code. The master file is written here with the same call, where
            // the InGame database loads it from.
            var master = new MasterFile();
            foreach (Guid id in new[] { DriveTest.WheelsId, DriveTest.BrakesId })
            {
                // The absorbed database holds a master result for each step Alice recorded.
                Assert.True(global.GetMasterResult(id, out MasterResult result));
                master.MasterResults[id] = result;
            }
            Helper.Write(Path.Combine(_resultsFolder, "Master.masterresults"), master, TypeNameHandling.Auto, Formatting.Indented, PreserveReferencesHandling.None, DefaultValueHandling.Include);
            // Deleting Alice's file leaves the saved master file as the only source for the
            // database loaded next.
            alice.Delete();

            // The constructor alone loads the master file; there is no AbsorbResults call here.
            var loaded = new GlobalTestResultDatabase(DatabaseType.InGame);
            Assert.Equal(Color.red, loaded.HasTestPassed(new DriveTest()));
            Assert.True(loaded.GetResultsFor(typeof(BrakesHold), out ResultsForARequirement brakes));
            Assert.True(brakes.IsFailed());
            Assert.Equal("Step:0 passes and 1\nFAIL:faded\nTest: DriveTest", brakes.StepResults[0].GetResultString());
            Assert.True(loaded.GetResultsFor(typeof(WheelsTurn), out ResultsForARequirement wheels));
            Assert.Equal(1, wheels.PassCount());
        }

        [Fact]
        public void TheLatestVersionDecidesAndOneFailingTesterFailsIt()
        {
            var alice = Tester(Guid.NewGuid(), "Alice");
            var bob = Tester(Guid.NewGuid(), "Bob");
            alice.RecordFail(DriveTest.BrakesId, At(1, 0), typeof(BrakesHold), "faded");
            // Bob's pass is at 1.1 and Alice's fail at 1.0, so the later version wins and the
            // requirement passes.
            bob.RecordPass(DriveTest.BrakesId, At(1, 1), typeof(BrakesHold), "held");

            Assert.True(Absorbed().GetResultsFor(typeof(BrakesHold), out ResultsForARequirement brakes));
            Assert.True(brakes.IsPassed());
            Assert.False(brakes.IsFailed());

            // Alice's newer result replaces her old one and fails version 1.1 despite Bob's pass.
            alice.RecordFail(DriveTest.BrakesId, At(1, 1), typeof(BrakesHold), "faded again");
            Assert.True(Absorbed().GetResultsFor(typeof(BrakesHold), out brakes));
            Assert.True(brakes.IsFailed());
            Assert.False(brakes.IsPassed());
            // Once version 1.1 has a fail, Bob's pass at that version is no longer counted.
            Assert.Equal(0, brakes.PassCount());
        }

        [Fact]
        public void HasTestPassedIsWhiteUntilEveryStepHasAResultAndGreenWhenAllPassed()
        {
            var alice = Tester(Guid.NewGuid(), "Alice");
            alice.RecordPass(DriveTest.WheelsId, At(1, 0), typeof(WheelsTurn), "rolled");
            // Brakes has no result yet, so the test stays white rather than green or red.
            Assert.Equal(Color.white, Absorbed().HasTestPassed(new DriveTest()));

            alice.RecordPass(DriveTest.BrakesId, At(1, 0), typeof(BrakesHold), "held");
            Assert.Equal(Color.green, Absorbed().HasTestPassed(new DriveTest()));
        }

        [Fact]
        public void ReopeningATestersFileKeepsItsResultsWhileFreshStartsItEmpty()
        {
            var author = Guid.NewGuid();
            Tester(author, "Alice").RecordPass(DriveTest.WheelsId, At(1, 0), typeof(WheelsTurn), "rolled");

            // Load keeps the recorded results but takes the new readable name.
            var reopened = new PersonalTestResultDatabase(_streaming, author, "Alice B", PersonalTestResultDatabase.Instruction.Load);
            Assert.Equal("rolled", reopened.Data.Results[DriveTest.WheelsId].Comment);
            Assert.Equal("Alice B", reopened.Data.AuthorReadableName);

            // Fresh for the same author empties the file that the reopened database points at.
            Tester(author, "Alice");
            Assert.Empty(new PersonalTestResultDatabase(reopened.OurFilePath).Data.Results);
        }
    }
}
