/*
 * Groups other folder sources under one read-only folder that has no path or files of its own and
 * only hands out its children.
 */
namespace SeltaVel.Core.FilesAndFolders
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class VirtualFolderSource : IFolderSource
    {
        private readonly IFolderSource[] _childSources;
        private readonly string _cacheKeyOverride = null;

        public VirtualFolderSource(params IFolderSource[] childSources)
        {
            _childSources = childSources;
        }

        public VirtualFolderSource(string cacheKey, params IFolderSource[] childSources) : this(childSources)
        {
            _cacheKeyOverride = cacheKey;
        }


        /// <summary>
        /// Neither constructor sets it, so it stays null until assigned.
        /// </summary>
        public string Name { get; set; }

        public bool Exists => false;

        public string CacheKey
        {
            get
            {
                // An explicit key wins; otherwise the child keys are joined with semicolons, so
                // children keyed A and B give A;B.
                return _cacheKeyOverride != null
                    ? _cacheKeyOverride
                    : String.Join(";", _childSources.Select(s => s.CacheKey).ToArray());
            }
        }

        public DateTime LastModified => default(DateTime);

        public bool IsReadOnly => true;

        public string FullName => throw new InvalidOperationException("Virtual folders don't have paths.");


        public IEnumerable<IFileSource> GetFiles(string pattern)
        {
            // Empty whatever the pattern; files are only reachable through the child folders.
            return new IFileSource[] { };
        }


        public IEnumerable<IFolderSource> GetFolders()
        {
            return _childSources;
        }

        public IFolderSource GetFolder(string name)
        {
            // A dot returns this folder; any other name returns the first child with that Name, or
            // null when none matches.
            return name == "." ? this : _childSources.FirstOrDefault(s => s.Name == name);
        }

        public IFileSource CreateFile(string name, string extension)
        {
            throw new InvalidOperationException("Cannot create a file in a virtual folder.");
        }

        public IFolderSource CreateFolder(string name)
        {
            throw new InvalidOperationException("Cannot create a folder in a virtual folder.");
        }

        public bool EnsureExists()
        {
            throw new InvalidOperationException("Cannot create a folder a virtual folder.");
        }
    }
}
