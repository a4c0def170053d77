/*
 * An asynchronous Texture2D import that reports when it is ready and can be destroyed.
 */
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess.Async.Textures
{
    public interface ITexImporter
    {
        bool Ready { get; }

        Texture2D GetTexture();

        void Destroy();
    }
}
