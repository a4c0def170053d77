/*
 * Presents a texture importer as an image that yields a texture only once the importer reports it
 * is ready.
 */
using SeltaVel.Core.ResourceAccess.Async.Textures;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
    public class ImageMod : IImage
    {
        public ImageMod(ITexImporter importer)
        {
            Importer = importer;
        }

        public ITexImporter Importer { get; }

        public bool GetBaseType(out Texture2D tex)
        {
            if (Importer.Ready)
            {
                tex = Importer.GetTexture();

                // A ready texture 2 pixels wide or less is still handed out, but the call returns
                // false.
                return tex.width > 2;

            }

            tex = null;
            return false;
        }
    }
}
