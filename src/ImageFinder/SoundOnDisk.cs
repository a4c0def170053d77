/*
 * Wraps an ISoundImport so a clip is handed out only once the importer is ready. GetBaseType
 * caches the importer's clip, passes it through ResampleClip, records ClipDuration and succeeds
 * only for clips longer than 0.01 seconds.
 */
using SeltaVel.Core.ResourceAccess.Async.Sounds;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
    public class SoundOnDisk : SoundBase
    {
        private AudioClip _clip;

        public ISoundImport Importer { get; }

        public override string Name { get; } = "From hashtag";


        public SoundOnDisk(ISoundImport importer)
        {
            Importer = importer;
        }

        public override bool GetBaseType(out AudioClip clip)
        {
            if (Importer.Ready)
            {
                if (_clip == null)
                {
                    _clip = Importer.GetClip();
                }

                if (_clip == null)
                {
                    clip = null;
                    return false;
                }


                // This runs on every successful call, including when the clip came from the cache,
                // and the result replaces the cached clip.
                _clip = ResampleClip(_clip);


                ClipDuration = _clip.length;

                clip = _clip;
                return _clip.length > 0.01f;
            }


            clip = null;
            return false;
        }


        public override bool StartASyncLoad()
        {
            var loadedClip = Importer.GetClip();
            // The clip fetched here is not stored in _clip.
            return loadedClip != null;
        }
    }
}
