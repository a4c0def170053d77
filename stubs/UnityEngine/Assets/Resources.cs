// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>Text or raw bytes of a file asset.</summary>
    public partial class TextAsset : Object
    {
        private byte[] _bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text))
        {
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public byte[] bytes => (byte[])_bytes.Clone();

        /// <summary>UTF-8, without a leading byte order mark.</summary>
        public string text => Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF');

        public override string ToString() => text;
    }

    /// <summary>Builds an asset from a file's bytes by its extension, as Unity's importers would.</summary>
    internal static partial class AssetFiles
    {
        private static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };

        /// <summary>Null for an extension with no importer here, or data that does not decode.</summary>
        public static Object FromBytes(string name, string extension, byte[] bytes)
        {
            extension = extension.ToLowerInvariant();
            Object asset = null;
            if (extension == ".png" || extension == ".jpg" || extension == ".jpeg")
            {
                var texture = new Texture2D(2, 2);
                if (texture.LoadImage(bytes)) asset = texture;
            }
            else if (TextExtensions.Contains(extension))
                asset = new TextAsset(bytes);
            else if (extension == ".wav")
                asset = AudioDecoding.Decode(name, bytes, AudioType.WAV);
            else if (extension == ".ogg")
                asset = AudioDecoding.Decode(name, bytes, AudioType.OGGVORBIS);
            if (asset != null) asset.name = name;
            return asset;
        }
    }

    /// <summary>
    /// Loads files from the folders in Roots (default ./Resources). A path names a file without
    /// its extension ("Blocks/steel" finds Blocks/steel.png). Textures come from .png/.jpg, TextAssets
    /// from text files, AudioClips from .wav/.ogg. Missing art (a Texture2D, AudioClip or Material with
    /// no file) comes back as a blank placeholder of that type; anything else missing gives null.
    /// A loaded asset or placeholder is kept and returned again until it is destroyed.
    /// </summary>
    public static partial class Resources
    {
        public static List<string> Roots { get; set; } = new List<string> { "Resources" };

        private static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (var root in Roots)
            {
                string full = Path.Combine(root, path.Replace('\\', '/'));
                string dir = Path.GetDirectoryName(full);
                if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) continue;
                string fileName = Path.GetFileName(full);
                foreach (var file in Directory.GetFiles(dir, fileName + ".*").OrderBy(f => f, StringComparer.Ordinal))
                {
                    if (Path.GetFileNameWithoutExtension(file) != fileName) continue;
                    if (!Loaded.TryGetValue(file, out var asset) || asset == null)
                    {
                        asset = AssetFiles.FromBytes(fileName, Path.GetExtension(file), File.ReadAllBytes(file));
                        if (asset != null) Loaded[file] = asset;
                    }
                    if (asset != null && systemTypeInstance.IsInstanceOfType(asset)) return asset;
                }
            }
            return BlankArt(path, systemTypeInstance);
        }

        private static Object BlankArt(string path, Type type)
        {
            string key = "blank:" + type.Name + ":" + path;
            if (Loaded.TryGetValue(key, out var blank) && blank != null) return blank;
            string name = Path.GetFileName(path);
            if (type == typeof(Texture2D) || type == typeof(Texture)) blank = new Texture2D(1, 1);
            else if (type == typeof(AudioClip)) blank = AudioClip.Create(name, 1, 1, 44100, false);
            else if (type == typeof(Material)) blank = new Material(Shader.Find(name));
            else return null;
            blank.name = name;
            Loaded[key] = blank;
            return blank;
        }

        /// <summary>Loads at once; the request is already done.</summary>
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));

        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(Load(path, type));
    }

    public partial class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset)
        {
            this.asset = asset;
            Complete();
        }

        public Object asset { get; }
    }
}
