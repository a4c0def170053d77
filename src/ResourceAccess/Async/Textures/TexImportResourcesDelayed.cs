/*
 * Loads a texture from Resources synchronously on the first GetTexture call, using the path cut at
 * its first dot. A missing asset leaves Texture null, so each later call tries again and returns
 * the shared empty texture.
 */
using System.Linq;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess.Async.Textures
{
    public class TexImportResourcesDelayed : TexImportAbstract
    {
        private readonly string _filename;

        public TexImportResourcesDelayed(string resourcePath)
        {
            _filename = resourcePath.Split('.').FirstOrDefault();
        }

        public override bool Ready => true;

        public override Texture2D GetTexture()
        {
            if (Texture == null)
            {
                Texture = UnityEngine.Resources.Load<Texture2D>(_filename);
            }

            return Texture ?? EmptyTexture;
        }

        public override void Destroy()
        {
            // The asset is shared by every load of this path, so it is not destroyed.
            Texture = null;
        }
    }
}
