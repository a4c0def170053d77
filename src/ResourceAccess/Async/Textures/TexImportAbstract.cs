using SeltaVel.Core.Constants;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess.Async.Textures
{
    public abstract class TexImportAbstract : ITexImporter
    {
        /// <summary>
        /// One shared 1x1 fallback for every importer, made by the first constructor outside unit
        /// testing, since creating a texture there requires the engine.
        /// </summary>
        protected static Texture2D EmptyTexture;
        protected Texture2D Texture;

        public abstract bool Ready { get; }

        public abstract Texture2D GetTexture();

        protected TexImportAbstract()
        {
            if (!Get.IsUnitTesting)
            {
                MakeEmpty();
            }
        }

        private void MakeEmpty()
        {
            if (EmptyTexture == null)
            {
                EmptyTexture = new Texture2D(1, 1);
            }
        }

        /// <summary>
        /// Destroys only this importer's own texture. The shared empty texture is never destroyed
        /// here, and importers whose texture is a shared Resources asset only let go of it.
        /// </summary>
        public virtual void Destroy()
        {
            if (Texture != null)
            {
                Object.Destroy(Texture);
            }
        }
    }
}
