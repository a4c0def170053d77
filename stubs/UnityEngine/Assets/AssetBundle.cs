// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A bundle here is a folder, or a zip file, of asset files (imported by extension as in
    /// Resources). LoadAsset finds an asset by its file name without extension, or by its path
    /// inside the bundle, ignoring case.
    /// </summary>
    public partial class AssetBundle : Object
    {
        private readonly Dictionary<string, Func<byte[]>> _files = new Dictionary<string, Func<byte[]>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        private AssetBundle()
        {
        }

        /// <summary>Null (and an error logged) when nothing is at path or it is not a zip.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            var bundle = new AssetBundle { name = Path.GetFileName(path) };
            if (Directory.Exists(path))
            {
                foreach (var file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                {
                    string f = file;
                    bundle._files[file.Substring(path.Length).TrimStart('/', '\\').Replace('\\', '/')] = () => File.ReadAllBytes(f);
                }
                return bundle;
            }
            try
            {
                using (var zip = ZipFile.OpenRead(path))
                {
                    foreach (var entry in zip.Entries.Where(e => e.Name.Length > 0))
                    {
                        byte[] data;
                        using (var s = entry.Open())
                        using (var m = new MemoryStream())
                        {
                            s.CopyTo(m);
                            data = m.ToArray();
                        }
                        bundle._files[entry.FullName] = () => data;
                    }
                }
                return bundle;
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
        }

        public string[] GetAllAssetNames() => _files.Keys.ToArray();

        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));

        public Object LoadAsset(string name, Type type)
        {
            foreach (var file in _files.Keys.Where(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)
                                                        || string.Equals(Path.ChangeExtension(k, null), name, StringComparison.OrdinalIgnoreCase)
                                                        || string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase)))
            {
                if (!_loaded.TryGetValue(file, out var asset) || asset == null)
                {
                    asset = AssetFiles.FromBytes(Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), _files[file]());
                    if (asset != null) _loaded[file] = asset;
                }
                if (asset != null && type.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }

        /// <summary>Drops the files; with unloadAllLoadedObjects the loaded assets are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var asset in _loaded.Values) DestroyImmediate(asset);
            _files.Clear();
            _loaded.Clear();
            DestroyImmediate(this);
        }
    }
}
