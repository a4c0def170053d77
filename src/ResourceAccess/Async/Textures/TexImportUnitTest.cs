/*
 * Importer that is never ready and gives no texture, so MaterialCreator keeps its slot waiting
 * until the one-minute poll gives up.
 */
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess.Async.Textures
{
    public class TexImportUnitTest : ITexImporter
    {
        public bool Ready => false;

        public Texture2D GetTexture()
        {
            return null;
        }

        public void Destroy()
        {
        }
    }
}
