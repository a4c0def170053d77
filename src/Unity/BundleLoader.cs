using System.IO;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
    /// <summary>
    /// Opens the asset bundle on the first request and keeps it; Unity refuses to load one bundle
    /// twice, so a failed open is not retried.
    /// </summary>
    public class BundleLoader
    {
        private readonly string _path;
        private AssetBundle _bundle;
        private bool _opened;

        public BundleLoader(string dir, string bundleName)
        {
            _path = Path.Combine(dir, bundleName);
        }

        public bool GetThing<T>(string name, out T thing) where T : Object
        {
            if (!_opened)
            {
                _opened = true;
                _bundle = AssetBundle.LoadFromFile(_path);
            }

            thing = _bundle != null ? _bundle.LoadAsset<T>(name) : null;
            return thing != null;
        }
    }
}
