using System;

namespace Requirements.IntegrationTests
{
    /// <summary>
    /// Where a test is kept. Ignore has its own bit, so it only drops a test when it is the whole value.
    /// </summary>
    [Flags]
    public enum TestUsage
    {
        Ignore = 1,
        IncludeForVisualStudio = 2,
        IncludeForCustomers = 4,
        IncludeForDevelopers = 8
    }
}
