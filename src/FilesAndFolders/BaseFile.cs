/*
 * Turns an IFileSource into a file object, working out its name and sibling paths from FilePath
 * once in the constructor. Existence, modified time, deletion and the alternative id are passed
 * straight to the source. Other members answer where the file sits: a case-insensitive prefix test
 * against a folder, an MD5 of the contents read through a shared stream, and a path relative to a
 * profile folder that is worked out on first request and then kept in _relativePath.
 */
using System;
using System.IO;

namespace SeltaVel.Core.FilesAndFolders
{
    public abstract class BaseFile : IData, IFileType, IHasFileSource
    {
        protected readonly IFileSource _fileSource;

        public IFileSource FileSource => _fileSource;

        public bool Corrupt { get; protected set; } = false;

        /// <summary>
        /// Cache for GetFilePathRelativeToPlayerFolder; null means it has not been computed yet.
        /// </summary>
        public string _relativePath = null;

        protected BaseFile(IFileSource source)
        {
            _fileSource = source;

            var dir = Path.GetDirectoryName(source.FilePath);
            var file = Path.GetFileNameWithoutExtension(source.FilePath);

            // Joined with a forward slash whatever separator the source path uses, so
            // "C:\a\b.game" gives "C:\a/b" here and "C:\a/b.jpg" below.
            PathWithoutExtension = $"{dir}/{file}";
            PreviewFilePath = $"{dir}/{file}.jpg";

            FileName = file;
            Name = file;
        }

        public string Name { get; protected set; }
        public string FileName { get; private set; }
        public string PathWithoutExtension { get; }
        

        public string TempGetFilePath()
        {
            return _fileSource.FilePath;
        }
        
        public string TempGetFileFolder()
        {
            return new FileInfo(_fileSource.FilePath).DirectoryName;
        }

        public string PreviewFilePath { get; private set; }

        public DateTime ModifiedTime => _fileSource.ModifiedTime;

        public bool IsInThisFolderOrOneOfItsSubFolders(string rootFolder)
        {
            var path = TempGetFilePath();
            // Both sides use forward slashes before comparing, so "C:\Games\x" matches the root
            // "C:/games" as a case-insensitive prefix.
            path = path.Replace("\\", "/");
            rootFolder = rootFolder.Replace("\\", "/");
            return path.StartsWith(rootFolder, StringComparison.OrdinalIgnoreCase);
        }

        public bool Exists => _fileSource.Exists;

        public virtual void Delete()
        {
            _fileSource.Delete();
        }

        public string Md5Checksum()
        {
            if (Exists)
            {
                // FileShare.ReadWrite lets the file stay open for writing elsewhere while it is
                // hashed.
                var fileStream = new FileInfo(_fileSource.FilePath).Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                var md5 = FilePermissions.md5functions.Md5SumOnFile(fileStream);
                fileStream.Close();
                return md5;
            }
            else
            {
                // A missing file yields an empty string rather than an exception.
                return "";
            }
        }

        public int GetAlternativeSourceId()
        {
            return _fileSource.GetAlternativeSourceId();
        }

        /// <summary>
        /// Returns a modified filepath that is relative to your player folder and has no extension.
        /// E.g it cuts off .Game so that when converted to a guid, the guid will still match.
        /// </summary>
        public string GetFilePathRelativeToPlayerFolder(string folderName)
        {
            // Computed only on the first call; later calls return the cached value even if
            // folderName differs.
            if (_relativePath == null)
            {
                var possibleId = TempGetFilePath();
                possibleId = Path.GetDirectoryName(possibleId) + Path.DirectorySeparatorChar +
                             Path.GetFileNameWithoutExtension(possibleId);
                var rootFolderForGeneralException = Path.GetFullPath(Core.Constants.Get.ProfilePaths.ProfileRootDir().AppendFormat("{0}/", folderName).ToString());
                // Culture-invariant search for the first occurrence; if the root is absent, the
                // full path without extension is kept. For example, with a root of "/p/Players/"
                // and a path of "/p/Players/x/ship.game", the result is "x/ship".
                int index = possibleId.IndexOf(rootFolderForGeneralException, StringComparison.InvariantCulture);
                var shortenedPossibleId =
                    index < 0
                        ? possibleId
                        : possibleId.Remove(index, rootFolderForGeneralException.Length);
                _relativePath = shortenedPossibleId;
            }

            return _relativePath;
        }
    }
}
