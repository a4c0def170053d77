/*
 * Base for sound importers. The first instance created outside unit tests makes one shared empty
 * clip, which subclasses return while loading. Destroy frees the instance's own clip and leaves
 * the shared one alone.
 */
using SeltaVel.Core.Constants;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess.Async.Sounds
{
    public abstract class SoundImportAbstract : ISoundImport
    {
        protected static AudioClip EmptyClip;
        protected AudioClip Clip;

        public abstract bool Ready { get; }

        public abstract AudioClip GetClip();

        protected SoundImportAbstract()
        {
            if (!Get.IsUnitTesting)
            {
                MakeEmpty();
            }
        }

        private void MakeEmpty()
        {
            if (EmptyClip == null)
            {
                EmptyClip = new AudioClip();
            }
        }

        public void Destroy()
        {
            if (Clip != null)
            {
                Object.Destroy(Clip);
            }
        }
    }
}
