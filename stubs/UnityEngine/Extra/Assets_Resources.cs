// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System.IO;

namespace UnityEngine
{
    public static partial class Resources
    {
        /// <summary>
        /// Not Unity API: places an asset that has no file form here (prefab, material, shader,
        /// scriptable object) at a Resources path under the first root, as the editor's asset
        /// database would. An empty "path.asset" file marks the place and Load hands out this object.
        /// A GameObject becomes a prefab: out of the scene, copied by Instantiate.
        /// </summary>
        public static void AddAsset(string path, Object asset)
        {
            string full = Path.Combine(Roots[0], path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full);
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, Path.GetFileName(full) + ".asset");
            File.WriteAllBytes(file, new byte[0]);
            if (asset is GameObject go)
                go.MarkAsAsset();
            asset.name = Path.GetFileName(full);
            Loaded[file] = asset;
        }
    }
}
