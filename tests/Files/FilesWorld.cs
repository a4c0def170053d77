using System;
using System.IO;
using SeltaVel.Core.Constants;

namespace SeltaVel.Core.Tests.Files
{
    /// <summary>
    /// A fresh temporary folder (Dir) for one test, deleted afterwards. The library runs as in the
    /// game (not in unit-testing mode), so failed saves report rather than throw.
    /// </summary>
    public abstract class FilesWorld : IDisposable
    {
        protected readonly string Dir;

        protected FilesWorld()
        {
            Get.IsUnitTesting = false;
            Dir = Path.Combine(Path.GetTempPath(), "seltavel_files_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
        }

        public virtual void Dispose()
        {
            try
            {
                Directory.Delete(Dir, true);
            }
            catch (IOException)
            {
            }
        }

        protected string PathIn(string relative)
        {
            string full = Path.Combine(Dir, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            return full;
        }
    }
}
