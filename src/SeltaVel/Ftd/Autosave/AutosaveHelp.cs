/*
 * Adds up the byte lengths of every file under a directory by recursing into each subdirectory.
 * Directory entries themselves add nothing to the total.
 */
using System.IO;

namespace SeltaVel.Ftd.Autosave
{
    public static class AutosaveHelp
    {
        public static long DirSize(DirectoryInfo d)
        {
            long size = 0;
            // Add file sizes.
            FileInfo[] fis = d.GetFiles();
            foreach (FileInfo fi in fis)
            {
                size += fi.Length;
            }
            // Add subdirectory sizes.
            DirectoryInfo[] dis = d.GetDirectories();
            foreach (DirectoryInfo di in dis)
            {
                size += DirSize(di);
            }
            return size;
        }
    }
}
