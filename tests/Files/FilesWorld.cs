using SeltaVel.Core.Constants;

namespace SeltaVel.Core.Tests.Files
{
    /// <summary>
    /// A fresh temporary folder (Dir) for one test, deleted afterwards. The library runs as in the
    /// game (not in unit-testing mode), so failed saves report rather than throw.
    /// </summary>
    public abstract class FilesWorld : TestWorld
    {
        protected FilesWorld()
        {
            Get.IsUnitTesting = false;
            MakeTempDir("files");
        }

        public override void Dispose()
        {
            DeleteTempDir();
        }
    }
}
