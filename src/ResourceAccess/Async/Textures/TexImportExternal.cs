/*
 * Reads and decodes an image file in the constructor, so the texture is ready at once; a missing
 * file makes the constructor throw.
 */
using System.IO;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess.Async.Textures
{
    public class TexImportExternal : TexImportAbstract
    {
        public TexImportExternal(string filePath)
        {
            // LoadImage resizes this 2x2 placeholder to the image's own size. Compress(false) uses
            // normal rather than high quality.
            Texture = new Texture2D(2, 2);
            Texture.LoadImage(File.ReadAllBytes(filePath));
            Texture.Compress(false);
        }

        public override Texture2D GetTexture()
        {
            return Texture ?? EmptyTexture;
        }

        public override bool Ready => true;
    }
}
