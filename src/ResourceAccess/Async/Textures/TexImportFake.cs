/*
 * Importer that is always ready and returns its own blank 1x1 texture, which Destroy frees like
 * any texture the importer owns.
 */
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess.Async.Textures
{
    public class TexImportFake : TexImportAbstract
    {
        public TexImportFake()
        {
            Texture = new Texture2D(1, 1);
        }

        public override bool Ready => true;

        public override Texture2D GetTexture()
        {
            return Texture;
        }
    }
}
