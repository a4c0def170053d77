/*
 * Presents a directory on disk as a folder source. It reports existence and the newest file time,
 * lists and creates child files and folders, and passes its forced read-only flag on to every
 * folder it hands out. Paths for children are formed by joining the full path and the name with a
 * forward slash.
 */
namespace SeltaVel.Core.FilesAndFolders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class FilesystemFolderSource : IFolderSource
    {
        private readonly System.IO.DirectoryInfo _directory;

        public FilesystemFolderSource(string path, bool forceReadOnly = false)
        {
            IsForcedReadOnly = forceReadOnly;
            _directory = new System.IO.DirectoryInfo(path);
            // Name starts as the last path segment but can be reassigned without affecting the
            // path.
            Name = _directory.Name;
        }

        public string Name { get; set; }

        public string FullName => _directory.FullName;

        public bool Exists
        {
            get { return _directory.Exists; }
        }

        public string CacheKey
        {
            get { return _directory.FullName; }
        }

        /// <summary>
        /// Returns true only when it had to create the directory, and false when the directory
        /// already existed.
        /// </summary>
        public bool EnsureExists()
        {
            // If doesn't exist, create
            if (!Exists)
            {
                _directory.Create();
                return true;
            }

            return false;
        }

        public DateTime LastModified
        {
            get
            {
                // Only files directly inside the folder count; with no files the result is
                // default(DateTime), and a missing directory makes GetFiles throw.
                return _directory.GetFiles().Select(f => f.LastWriteTime).OrderByDescending(f => f)
                    .FirstOrDefault();
            }
        }


        // ---- Non readonly mode stuff ----

        public bool IsReadOnly => IsForcedReadOnly;

        public bool IsForcedReadOnly { get; private set; }

        public IEnumerable<IFileSource> GetFiles(string pattern)
        {
            return _directory.GetFiles(pattern).Select(f => new FilesystemFileSource(f.FullName));
        }

        public IEnumerable<IFolderSource> GetFolders()
        {
            return _directory.GetDirectories().Select(d => new FilesystemFolderSource(d.FullName, IsForcedReadOnly));
        }

        public IFolderSource GetFolder(string name)
        {
            // Only builds a path; the folder is neither checked nor created.
            return new FilesystemFolderSource(_directory.FullName + "/" + name, IsForcedReadOnly);
        }

        public IFileSource CreateFile(string name, string extension)
        {
            // The extension is appended as given, so it must include its dot: name save with
            // extension .json gives save.json.
            extension = extension == null ? "" : extension;
            return new FilesystemFileSource(_directory.FullName + "/" + name + extension);
        }

        public IFolderSource CreateFolder(string name)
        {
            // Unlike GetFolder, this creates the directory on disk at once; CreateDirectory also
            // succeeds if the directory already exists.
            return new FilesystemFolderSource(System.IO.Directory.CreateDirectory(_directory.FullName + "/" + name).FullName, IsForcedReadOnly);
        }

        // https://msdn.microsoft.com/en-us/library/bb762914.aspx
        private static void DirectoryCopy(string sourceDirName, string targetDirName)
        {
            var dir = new System.IO.DirectoryInfo(sourceDirName);
            var dirs = dir.GetDirectories();

            // If the destination directory doesn't exist, create it.
            if (!System.IO.Directory.Exists(targetDirName))
            {
                System.IO.Directory.CreateDirectory(targetDirName);
            }

            // Get the files in the directory
            var files = dir.GetFiles();
            foreach (var file in files)
            {
                var temppath = System.IO.Path.Combine(targetDirName, file.Name);

                // Files already present at the target are kept, not overwritten; subfolders are
                // then copied recursively in the same way.
                if (!System.IO.File.Exists(temppath)) file.CopyTo(temppath, false);
            }

            // Loop through the subdirectories and copy them with all contents
            foreach (var subdir in dirs)
            {
                var temppath = System.IO.Path.Combine(targetDirName, subdir.Name);
                DirectoryCopy(subdir.FullName, temppath);
            }
        }
    }
}
