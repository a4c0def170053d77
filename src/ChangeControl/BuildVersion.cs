/*
 * Tracks a build counter for each version key and stores it in a file as a list of version/build
 * pairs. Counts already in the file are loaded when the object is built. Each NewBuildMade call
 * raises or starts a count and rewrites the whole file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SeltaVel.Core.JsonPlus;

namespace SeltaVel.Core.ChangeControl
{
    public class BuildVersion<T> : IBuildVersion<T>
    {
        protected readonly string _path;

        public Dictionary<T, int> _buildDictionary = new Dictionary<T, int>();

        public BuildVersion(string pathOfFile)
        {
            _path = pathOfFile;
            if (File.Exists(_path))
            {
                Load();
            }
        }

        protected void Save()
        {
            Helper.Write(_path, _buildDictionary.Select(t => new Pair<T>(t.Key, t.Value)).ToList());
        }

        /// <summary>
        /// If a version appears twice in the file, the later pair overwrites the earlier one.
        /// </summary>
        protected void Load()
        {
            var pairs = Helper.Convert<List<Pair<T>>>(_path);

            foreach (var p in pairs)
            {
                _buildDictionary[p.Version] = p.Build;
            }
        }

        /// <summary>
        /// The first build of a version is numbered 0, so the third call for the same key leaves
        /// its count at 2.
        /// </summary>
        public void NewBuildMade(T v)
        {
            int oldValue;
            if (_buildDictionary.TryGetValue(v, out oldValue))
            {
                System.Console.WriteLine($"{v} updated to build number {oldValue + 1}");
                _buildDictionary[v] = oldValue + 1;
            }
            else
            {
                System.Console.WriteLine($"{v} updated to build number {0} (first build)");
                _buildDictionary[v] = 0;
            }

            Save();
        }

        /// <summary>
        /// Returns -1 for a version that has no recorded build.
        /// </summary>
        public int GetBuildForVersion(T v)
        {
            int @out;
            if (_buildDictionary.TryGetValue(v, out @out))
            {
                return @out;
            }

            return -1;
        }
    }
}
