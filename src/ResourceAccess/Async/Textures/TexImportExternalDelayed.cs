/*
 * Puts off reading and decoding the file until the first GetTexture call, which blocks on the disk
 * read. Later calls reuse the decoded texture, and Ready is always true.
 */
using System.IO;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess.Async.Textures
{
    public class TexImportExternalDelayed : TexImportAbstract
    {
        private readonly string _filePath;

        public TexImportExternalDelayed(string filePath)
        {
            _filePath = filePath;
        }

        public override Texture2D GetTexture()
        {
            if (Texture == null)
            {
                Texture = new Texture2D(2, 2);
                Texture.LoadImage(File.ReadAllBytes(_filePath));
                Texture.Compress(false);
            }

            return Texture ?? EmptyTexture;
        }

        public override bool Ready => true;
    }
}
