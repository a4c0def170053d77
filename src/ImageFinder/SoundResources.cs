/*
 * Serves a sound from an ILoader and caches the clip after the first successful Get. When a time
 * window is set, the cached clip is replaced by its trimmed copy the first time it is used.
 */
using SeltaVel.Core.ResourceAccess;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
    public class SoundResources : SoundBase
    {
        public SoundResources(ILoader<AudioClip> audioClipLoader)
        {
            Clip = audioClipLoader;
        }

        public ILoader<AudioClip> Clip { get; }

        private AudioClip _audioClip = null;
        
        public override bool GetBaseType(out AudioClip clip)
        {
            // Get is tried again on each call until it returns a clip.
            if (_audioClip == null)
            {
                _audioClip = Clip.Get();
            }

            if (_audioClip != null)
            {
                // ResampleClip trims only once because of _resampledAlready, so later calls return
                // the same trimmed clip.
                _audioClip = ResampleClip(_audioClip);
                // Duration is recorded after trimming, so it is that of the clip handed back.
                ClipDuration = _audioClip.length;

                clip = _audioClip;
                // A clip 0.01 seconds long or shorter is still handed out, but the call returns
                // false.
                return _audioClip.length > 0.01f;
            }

            clip = null;
            return false;
        }

        public override bool StartASyncLoad()
        {
            // Returns the loader's own flag and discards the clip it gives back.
            return Clip.GetIfASyncLoaded(out AudioClip _);
        }

        public override string Name => Clip.ToString();
    }
}
