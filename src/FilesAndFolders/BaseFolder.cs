/*
 * Lists, resolves and creates typed files and subfolders on top of an IFolderSource, with derived
 * classes supplying the extension and the factories that turn sources into TFile and folder
 * objects. GetFiles first asks a static cache keyed by the source's CacheKey, which drops an entry
 * when the stored source reports a newer LastModified, the file count changes or the joined file
 * names hash differently. On a miss the files are rebuilt, corrupt ones are filtered out, and the
 * new list is stored. Path lookups split on either slash and walk down one folder per segment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.FilesAndFolders
{
    public abstract class BaseFolder<TFile> : IData, IFolder where TFile : IFileType, IHasFileSource
    {
        private class FolderCache
        {
            private class CacheEntry
            {
                public ReadOnlyCollection<TFile> Data { get; set; }
                public IFolderSource Source { get; set; }
                public DateTime Timestamp { get; set; }
                public int HashCode { get; set; }
            }

            /// <summary>
            /// One entry per CacheKey; a later Store for the same key replaces the old entry.
            /// </summary>
            private readonly Dictionary<string, CacheEntry> _data = new Dictionary<string, CacheEntry>();

            public void Store(IFolderSource source, List<TFile> files, string fileExtension)
            {
                // Sources without a CacheKey are never stored, so Retrieve also returns null for
                // them and every GetFiles call rebuilds.
                if (source.CacheKey == null) return;
                var entry = new CacheEntry()
                {
                    Data = files.AsReadOnly(),
                    Source = source,
                    Timestamp = source.LastModified,
                    HashCode = HashFiles(source.GetFiles("*"+fileExtension))
                };
                _data[source.CacheKey] = entry;
            }

            public IEnumerable<TFile> Retrieve(IFolderSource source, string fileExtension)
            {
                if (source.CacheKey == null)
                {
                    return null;
                }

                if (!_data.TryGetValue(source.CacheKey, out var results))
                {
                    return null;
                }

                var found = source.GetFiles("*"+fileExtension).ToList();

                // Failing any one of the three checks evicts the entry, so the caller rebuilds and
                // stores afresh.
                if (results.Timestamp < results.Source.LastModified ||
                 results.Data.Count != found.Count ||
                 results.HashCode != HashFiles(found))
                {
                    _data.Remove(source.CacheKey);
                    return null;
                }

                return results.Data;
            }

            private static int HashFiles(IEnumerable<IFileSource> files)
            {
                // Joins names in enumeration order, each followed by a semicolon, so "a.x" and
                // "b.x" give "a.x;b.x;" and a change of order also changes the hash.
                var names = files.Aggregate("", (current, file) => current + (file.FileName + ";"));
                return names.GetHashCode();
            }
        }

        /// <summary>
        /// Static inside a generic class, so each closed BaseFolder&lt;TFile&gt; type has its own
        /// cache, shared by all its instances.
        /// </summary>
        private static readonly FolderCache Cache = new FolderCache();

        protected readonly IFolderSource _source;
        
        protected BaseFolder(IFolderSource source, bool forceReadOnly = false)
        {
            _source = source;

            // forceReadOnly can only add read-only status; it never clears it from the source.
            IsReadOnly = forceReadOnly || _source.IsReadOnly;

            Name = _source.Name;
        }

        public string Name { get; private set; }
        public bool IsReadOnly { get; private set; }

        public string CacheKey => _source.CacheKey;

        public IEnumerable<TFile> GetFiles()
        {
            var rs = Cache.Retrieve(_source, FileExtension);
            // A hit returns the cached read-only collection; a miss returns the freshly built List
            // below.
            if (rs != null) return rs;
            
            AdvLogger.LogInfo("Folder updated, creating a new set of file sources...");
            //Lets make sure our underlying file doesn't move around when we flick settings
            var newDat = _source.GetFiles(("*"+FileExtension)).Select(f => MakeFile(f)).Where(f => !f.Corrupt).ToList();
            Cache.Store(_source, newDat, FileExtension);
            return newDat;
        }

        IHasFileSource IFolder.CreateFile(string name)
        {
            return CreateFile(name);
        }

        public TFile CreateFile(string name)
        {
            return MakeFile(_source.CreateFile(name, FileExtension));
        }

        public BaseFolder<TFile> CreateFolder(string name)
        {
            return MakeAnotherOfUs(_source.CreateFolder(name));
        }

        public BaseFolder<TFile> GetFolder(string name)
        {
            return MakeAnotherOfUs(_source.GetFolder(name));
        }

        public IEnumerable<BaseFolder<TFile>> GetFolders()
        {
            AdvLogger.LogInfo("Folder updated, creating a new set of folder sources...");
            // Select is lazy, so folder objects are made each time the result is enumerated; the
            // log line is written on every call regardless.
            var folders = _source.GetFolders().Select(MakeAnotherOfUs);
            return folders;
        }

        IHasFileSource IFolder.GetFile(string name)
        {
            // Going through the interface appends FileExtension to the name.
            return GetFile(name, true);
        }

        public TFile GetFile(string path, bool appendFileExtension = false)
        {
            if (appendFileExtension) path += FileExtension;
            // Empty segments are dropped, so "ships//big" and "/ships/big" both give
            // ["ships","big"]; an empty or slash-only path leaves no parts and GetFileInternal
            // throws.
            var parts = path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            return GetFileInternal(parts);
        }

        private TFile GetFileInternal(List<string> parts)
        {
            switch (parts.Count)
            {
                case 0:
                    throw new InvalidOperationException("Can't resolve path from empty string.");
                case 1:
                    // The last segment is passed with a null extension because any extension was
                    // already appended to the path. For example, "ships/big" with
                    // appendFileExtension becomes ["ships","big"+ext], resolving folder "ships"
                    // and then reaching this call there.
                    return MakeFile(_source.CreateFile(parts[0], null));
                default:
                    var folder = MakeAnotherOfUs(_source.GetFolder(parts[0]));
                    return folder.GetFileInternal(parts.Skip(1).ToList());
            }
        }

        //Copies a file into this file from another folder without conversion, e.g. you can't copy from 1.0 to 1.1.
        //if the file already exists it will do nothing
        public bool AddCopy(TFile file)
        {
            // Copies only when the name does not resolve to an existing file here; File.Copy runs
            // without overwrite, and any exception it throws becomes a false return.
            if (GetFile(file.FileSource.FileName).FileSource.Exists == false)
            {
                try
                {
                    var destFile = Path.Combine(_source.FullName, file.FileSource.FileName);
                    File.Copy(file.FileSource.FilePath, destFile);
                    return true;
                }
                catch
                {
                    return false;
                }
                
            }

            return false;
        }

        /// <summary>
        /// Used as the pattern "*"+FileExtension, both for listing and for the cache check.
        /// </summary>
        protected abstract string FileExtension { get; }

        protected abstract TFile MakeFile(IFileSource path);
        protected abstract BaseFolder<TFile> MakeAnotherOfUs(IFolderSource folder);
    }
}
