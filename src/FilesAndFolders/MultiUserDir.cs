/*
 * Picks, from candidates given in order of preference, the first that is non-null and exists on
 * disk, with overloads for DirectoryInfo objects, path strings and FileInfo objects.
 */
using System;
using System.IO;

namespace SeltaVel.Core.FilesAndFolders
{
    /// <summary>
    /// We now have multi user directories on all our platforms, these can be shared by players, so this finds the first one that exists
    /// </summary>
    public class MultiUserDir

    {
        public static DirectoryInfo FindBestDirectory(params DirectoryInfo[] directories)
        {
            foreach (DirectoryInfo d in directories)
            {
                if (d != null)
                {
                    if (d.Exists)
                    {
                        return d;
                    }
                }
            }

            // Reached when every entry is null or missing, including when no arguments are passed
            // at all.
            throw new Exception("None of these directories exist for you");
        }

        public static string FindBestDirectory(params string[] directories)
        {

            foreach (string d in directories)
            {
                if (d != null)
                {
                    if (Directory.Exists(d))
                    {
                        return d;
                    }
                }
            }

            // The string overload checks each path with Directory.Exists, so a path naming a file
            // does not count.
            throw new Exception("None of these directories exist for you");
        }

        public static FileInfo FindBestFile(params FileInfo[] files)
        {
            foreach (FileInfo f in files)
            {
                if (f != null)
                {
                    // FileInfo.Exists is false for a path that names a directory, so a directory
                    // never counts here.
                    if (f.Exists)
                    {
                        return f;
                    }
                }
            }

            throw new Exception("None of these files exist for you");
        }
    }
}
