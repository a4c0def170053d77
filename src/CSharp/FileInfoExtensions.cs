/*
 * Strips the extension from a FileInfo's name, alone or with its directory, e.g. /data/run.csv
 * gives "run" or "/data/run".
 */
using System.IO;

namespace SeltaVel.Core.CSharp
{
    public static class FileInfoExtensions
    {
        public static string FileNameNoExtension(this FileInfo obj)
        {
            return Path.GetFileNameWithoutExtension(obj.Name);
        }

        public static string FilePathAndNameNoExtension(this FileInfo obj)
        {
            return Path.Combine(obj.DirectoryName, obj.FileNameNoExtension());
        }
    }
}
