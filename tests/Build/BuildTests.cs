/*
 * Checks that the core library's assembly loads under the name SeltaVel.Core.
 */
using Xunit;

namespace SeltaVel.Core.Tests.Build
{
    public class BuildTests
    {
        [Fact]
        public void CoreAssemblyLoads()
        {
            Assert.Equal("SeltaVel.Core", typeof(SeltaVel.Core.Enumerations.YesNo).Assembly.GetName().Name);
        }
    }
}
