/*
 * Wraps a TexLoader as an image whose lookup always reports success, whatever Get returns.
 */
using SeltaVel.Core.ResourceAccess;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
    public class ImageResources : IImage
    {
        public ImageResources(TexLoader tex)
        {
            Tex = tex;
        }

        public TexLoader Tex { get; }

        public bool GetBaseType(out Texture2D tex)
        {
            tex = Tex.Get();
            return true;
        }
    }
}
