
namespace SeltaVel.Core.HandyFlags
{
    /// <summary>
    /// A class containing handy flags that alter game behaviour
    /// </summary>
    public static class HandyFlag
    {
        /// <summary>
        /// When false, makes the game not care about terrain height when placing things
        /// </summary>
        public static bool CareAboutTerrainHeight = true;

        /// <summary>
        /// Registers with test teardown so that a test which flips the flag cannot leak into later
        /// tests.
        /// </summary>
        static HandyFlag()
        {
            TestTearDown.RegisterForStaticReset(TeardownPhase.Zero, TearDown);
        }

        private static void TearDown()
        {
            CareAboutTerrainHeight = true;
        }
    }
}
