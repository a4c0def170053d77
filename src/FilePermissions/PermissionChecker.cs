using System;
using System.IO;

namespace SeltaVel.Core.FilePermissions
{
    /// <summary>
    /// Finds out what the process may do in a folder by really doing it once, when constructed:
    /// read access means the folder can be listed, write access that a probe file can be created
    /// and deleted in it.
    /// </summary>
    public class PermissionChecker : IPermissionChecker
    {
        public bool ReadAccess { get; private set; }

        public bool WriteAccess { get; private set; }

        public PermissionChecker(string dirPath)
        {
            ReadAccess = CanList(dirPath);
            WriteAccess = CanWrite(dirPath);
        }

        private static bool CanList(string dirPath)
        {
            try
            {
                Directory.GetFileSystemEntries(dirPath);
                return true;
            }
            catch (Exception)
            {
                // Missing folder, no rights, bad path: all mean it cannot be read.
                return false;
            }
        }

        private static bool CanWrite(string dirPath)
        {
            try
            {
                var probe = Path.Combine(dirPath, Path.GetRandomFileName());
                File.WriteAllText(probe, "");
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
