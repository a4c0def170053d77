using System;

namespace Requirements.IntegrationTests
{
    /// <summary>
    /// Where one tester's pass or fail of each verification is recorded.
    /// </summary>
    public interface IPersonalTestResultDatabase
    {
        void RecordPass(Guid stepGuid, IGame game, Type type, string passText);

        void RecordFail(Guid stepGuid, IGame game, Type type, string failText);
    }
}
