using System;
using System.Reflection;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Logger;
using Xunit;
using Xunit.Sdk;

// The library keeps its frame clock, events and registries in static state, as the game does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: SeltaVel.Core.Tests.LeaveTheLoggerAsFound]

namespace SeltaVel.Core.Tests
{
    /// <summary>
    /// After every test the unit-testing flag is off again and no failing log is left over, so a test
    /// that ran the game's teardown (which turns the flag on) or logged an error does not fail the next.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class LeaveTheLoggerAsFound : BeforeAfterTestAttribute
    {
        public override void After(MethodInfo methodUnderTest)
        {
            Get.IsUnitTesting = false;
            AdvLogger.TestingModule.ResetFailingLogs();
        }
    }
}
