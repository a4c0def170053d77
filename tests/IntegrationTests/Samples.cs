/*
 * Sample integration tests and steps for the manager and database tests to find and run. Each test
 * class adds its steps in its constructor, in order. Each step carries a fixed Guid and one or
 * more requirement types, and the Usage attribute decides in which mode a test is listed. The Step
 * subclasses override RunInternal with a set behaviour: a fixed result, Continue for a counted
 * number of calls, a thrown exception, or an error logged while reporting a pass.
 */
using System;
using Requirements.IntegrationTests;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Tests.IntegrationTests
{
    // Small integration tests for the runner to find by reflection. Each needs a parameterless
    // constructor, since the manager builds them with Activator.

    // Requirements verified by the sample steps.
    public class WheelsTurn { }
    public class BrakesHold { }
    /// <summary>
    /// HornSounds covers both HornTest steps and EngineCool both EngineTest steps, so one
    /// requirement can collect several steps.
    /// </summary>
    public class HornSounds { }
    public class EngineCool { }
    public class LightsOn { }

    /// <summary>One passing step, then one failing step.</summary>
    [Usage(TestUsage.IncludeForVisualStudio)]
    public class DriveTest : IntegrationTest
    {
        /// <summary>
        /// Fixed Guids key the recorded results, so tests can index Results by them and files from
        /// separate runs agree.
        /// </summary>
        public static readonly Guid WheelsId = new Guid("8b1f0a52-3c1e-4b8e-9a0d-1f2e3d4c5b61");
        public static readonly Guid BrakesId = new Guid("0f6c2d1e-7a3b-4c5d-8e9f-a0b1c2d3e4f5");
        /// <summary>
        /// The manager records this text as the failed step's comment, and the database tests check
        /// for it.
        /// </summary>
        public const string BrakeFailText = "Brakes faded at 40 m/s";

        public override string Description => "Drive off, then brake.";

        public DriveTest()
        {
            AddStep(new AutomaticPass(WheelsId, typeof(WheelsTurn)));
            // Added after the passing step, so the wheels result is recorded before this one fails
            // and the run ends CompleteWithErrors.
            AddStep(new FixedStep(BrakesId, StepCompletion.Failed, BrakeFailText, typeof(BrakesHold)));
        }
    }

    /// <summary>A step that returns Continue for its first calls, then passes.</summary>
    public class LightsTest : IntegrationTest
    {
        public static readonly Guid LightsId = new Guid("5d4c3b2a-1f0e-4d9c-8b7a-6f5e4d3c2b1a");

        public override string Description => "Wait for the lights.";

        public LightsTest()
        {
            // The 2 is the number of calls that return Continue; the third call passes.
            AddStep(new WaitStep(LightsId, 2, typeof(LightsOn)));
        }
    }

    /// <summary>The first step throws, so the second never runs.</summary>
    [Usage(TestUsage.IncludeForVisualStudio)]
    public class HornTest : IntegrationTest
    {
        public static readonly Guid HornId = new Guid("a1a2a3a4-b1b2-4c1c-8d1d-e1e2e3e4e5e6");
        /// <summary>
        /// A distinct Guid, so the unreached step could never be mistaken for the first.
        /// </summary>
        public static readonly Guid AfterId = new Guid("a1a2a3a4-b1b2-4c1c-8d1d-e1e2e3e4e5e7");

        public override string Description => "Sound the horn.";

        public HornTest()
        {
            AddStep(new ThrowingStep(HornId, typeof(HornSounds)));
            AddStep(new AutomaticPass(AfterId, typeof(HornSounds)));
        }
    }

    /// <summary>The first step logs an error through AdvLogger, so the second never runs.</summary>
    [Usage(TestUsage.IncludeForVisualStudio)]
    public class EngineTest : IntegrationTest
    {
        public static readonly Guid EngineId = new Guid("c0c1c2c3-d0d1-4e0e-8f0f-a0a1a2a3a4a5");
        public static readonly Guid AfterId = new Guid("c0c1c2c3-d0d1-4e0e-8f0f-a0a1a2a3a4a6");

        public override string Description => "Run the engine.";

        public EngineTest()
        {
            AddStep(new ErrorLoggingStep(EngineId, typeof(EngineCool)));
            AddStep(new AutomaticPass(AfterId, typeof(EngineCool)));
        }
    }

    /// <summary>
    /// Ignore on its own keeps the test out of every list, so it can be neither run nor queued.
    /// </summary>
    [Usage(TestUsage.Ignore)]
    public class IgnoredTest : IntegrationTest
    {
        public override string Description => "Never listed.";
    }

    /// <summary>
    /// Here Ignore is mixed with another flag, and the test is still listed for unit tests.
    /// </summary>
    [Usage(TestUsage.Ignore | TestUsage.IncludeForVisualStudio)]
    public class IgnoreMixedTest : IntegrationTest
    {
        public override string Description => "Ignore mixed with a flag.";
    }

    /// <summary>
    /// Listed in neither unit tests nor a release game, so running it by type fails.
    /// </summary>
    [Usage(TestUsage.IncludeForDevelopers)]
    public class DevelopersTest : IntegrationTest
    {
        public override string Description => "Developer builds only.";
    }

    /// <summary>
    /// Listed only in game, not in unit tests.
    /// </summary>
    [Usage(TestUsage.IncludeForCustomers)]
    public class CustomersTest : IntegrationTest
    {
        public override string Description => "Customers in game.";
    }

    public class FixedStep : Step
    {
        private readonly StepCompletion _result;
        private readonly string _text;

        public FixedStep(Guid id, StepCompletion result, string text, params Type[] requirements) : base(id, requirements)
        {
            _result = result;
            _text = text;
        }

        /// <summary>
        /// Returns the same result and text on every call, so a test using it gives the same
        /// outcome each run.
        /// </summary>
        public override StepCompletion RunInternal(out string failText)
        {
            failText = _text;
            return _result;
        }
    }

    public class WaitStep : Step
    {
        private readonly int _waits;

        public WaitStep(Guid id, int waits, params Type[] requirements) : base(id, requirements)
        {
            _waits = waits;
        }

        public override StepCompletion RunInternal(out string failText)
        {
            failText = "Lights came on";
            // The counter is 0 on the first call, so with _waits 2 the calls return Continue,
            // Continue, then Passed.
            return RunInternalCounter < _waits ? StepCompletion.Continue : StepCompletion.Passed;
        }
    }

    public class ThrowingStep : Step
    {
        public ThrowingStep(Guid id, params Type[] requirements) : base(id, requirements) { }

        public override StepCompletion RunInternal(out string failText)
        {
            // Throws before failText is set, which the language allows. The manager logs the
            // exception type and message as the reason.
            throw new InvalidOperationException("horn wire cut");
        }
    }

    public class ErrorLoggingStep : Step
    {
        public ErrorLoggingStep(Guid id, params Type[] requirements) : base(id, requirements) { }

        public override StepCompletion RunInternal(out string failText)
        {
            // The step reports Passed, but the logged error still ends the run as Failed.
            AdvLogger.LogError("Engine overheated", LogOptions._AlertDevInGame);
            failText = "";
            return StepCompletion.Passed;
        }
    }
}
