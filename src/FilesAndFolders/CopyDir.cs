/*
 * Recursively copies a directory tree, creating the target and each subfolder as needed and
 * overwriting files that already exist there.
 */
using System.IO;

namespace SeltaVel.Core.FilesAndFolders
{
    public class CopyDir
    {

        ////Copy an entire directory
        public static void Copy(string sourceDirectory, string targetDirectory)
        {

            DirectoryInfo diSource = new DirectoryInfo(sourceDirectory);
            DirectoryInfo diTarget = new DirectoryInfo(targetDirectory);

            CopyAll(diSource, diTarget);
        }

        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            foreach (var fi in source.GetFiles())

            {

                fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
            }

            // Each level copies its own files before descending; CreateSubdirectory leaves an
            // existing target subfolder in place.
            foreach (var diSourceSubDir in source.GetDirectories())
            {

                var nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);

                CopyAll(diSourceSubDir, nextTargetSubDir);

            }
        }
    }
}
