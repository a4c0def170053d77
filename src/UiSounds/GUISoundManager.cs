/*
 * Plays the interface sounds through one AudioSource on a singleton component, and a mock stands
 * in when no instance is alive. Awake registers the instance and makes sure the AudioSource
 * exists; callers reach it through GetSingleton. Most named sounds are limited to one start per
 * GameTimer update frame by per-sound frame counters, and the no-ammo sound is limited to one per
 * 0.5 seconds. Click, hover and PlayThis play on every call. The clips come from the R_UiSounds
 * loaders.
 */
namespace SeltaVel.Core.UiSounds
{
    using SeltaVel.Core.CSharp;
    using SeltaVel.Core.Timing;
    using UnityEngine;

    [RequireComponent(typeof(AudioSource))]
    public class GUISoundManager : MonoBehaviour, ISoundManager
    {
        private static GUISoundManager _me;

        private AudioSource _audioSource;

        /// <summary>
        /// Each _cachedFrameCounter field holds the GameTimer update frame in which its sound last
        /// started; all of them start at 0.
        /// </summary>
        private ulong _cachedFrameCounterBeep;

        private ulong _cachedFrameCounterBuild;

        private ulong _cachedFrameCounterExplodingText;

        private ulong _cachedFrameCounterFailure;

        private ulong _cachedFrameCounterMouseOver;

        private ulong _cachedFrameCounterRemove;

        private ulong _cachedFrameCounterSuccess;

        private float _lastNoAmmoSound = -1f;

        public void Awake()
        {
            _me = this;
            // _audioSource is only filled here, so every Play method depends on Awake having run.
            _audioSource = gameObject.EnsureComponent<AudioSource>();
        }

        public static ISoundManager GetSingleton()
        {
            // A new mock is created on every call while no instance exists or it was destroyed.
            return _me != null ? (ISoundManager)_me : new MockSoundManager();
        }

        public void PlayBeep()
        {
            // The clip plays only when the frame counter has moved past the stored value, which
            // stops several calls in one frame from stacking the same clip.
            if (GameTimer.Instance.FrameCounterUpdate > _cachedFrameCounterBeep)
            {
                _cachedFrameCounterBeep = GameTimer.Instance.FrameCounterUpdate;
                // Pitch is shared state on the single AudioSource and PlayThis can leave it at any
                // value, so each named sound sets it back to 1 first.
                _audioSource.pitch = 1f;
                _audioSource.PlayOneShot(R_UiSounds.Beep.Get());
            }
        }

        public void PlaySuccess()
        {
            if (GameTimer.Instance.FrameCounterUpdate > _cachedFrameCounterSuccess)
            {
                _cachedFrameCounterSuccess = GameTimer.Instance.FrameCounterUpdate;
                _audioSource.pitch = 1f;
                _audioSource.PlayOneShot(R_UiSounds.Success.Get());
            }
        }

        public void PlayFailure()
        {
            if (GameTimer.Instance.FrameCounterUpdate > _cachedFrameCounterFailure)
            {
                _cachedFrameCounterFailure = GameTimer.Instance.FrameCounterUpdate;
                _audioSource.pitch = 1f;
                _audioSource.PlayOneShot(R_UiSounds.Fail.Get());
            }
        }

        public void PlayBuildSound()
        {
            if (GameTimer.Instance.FrameCounterUpdate > _cachedFrameCounterBuild)
            {
                _cachedFrameCounterBuild = GameTimer.Instance.FrameCounterUpdate;
                _audioSource.pitch = 1f;
                _audioSource.PlayOneShot(R_UiSounds.Build.Get());
            }
        }

        public void PlayRemoveSound()
        {
            if (GameTimer.Instance.FrameCounterUpdate > _cachedFrameCounterRemove)
            {
                _cachedFrameCounterRemove = GameTimer.Instance.FrameCounterUpdate;
                _audioSource.pitch = 1f;
                _audioSource.PlayOneShot(R_UiSounds.Remove.Get());
            }
        }

        public void PlayMouseOverSound()
        {
            if (GameTimer.Instance.FrameCounterUpdate > _cachedFrameCounterMouseOver)
            {
                _cachedFrameCounterMouseOver = GameTimer.Instance.FrameCounterUpdate;
                _audioSource.pitch = 1f;
            }
        }

        /// <summary>
        /// Click has no throttle, so repeated calls in one frame each start a clip.
        /// </summary>
        public void PlayClick()
        {
            _audioSource.pitch = 1f;
            _audioSource.PlayOneShot(R_UiSounds.Click.Get());
        }

        public void PlayHover()
        {
            _audioSource.pitch = 1f;
            _audioSource.PlayOneShot(R_UiSounds.Hover.Get());
        }

        public void PlayExplodingTextSound()
        {
            if (GameTimer.Instance.FrameCounterUpdate > _cachedFrameCounterExplodingText)
            {
                _cachedFrameCounterExplodingText = GameTimer.Instance.FrameCounterUpdate;
                _audioSource.pitch = 1f;
                // The 0.5 argument is PlayOneShot's volume scale, which plays this clip at half
                // volume.
                _audioSource.PlayOneShot(R_UiSounds.ExplodingText.Get(), 0.5f);
            }
        }

        public void PlayNoAmmoSound()
        {
            // This throttle is time based rather than frame based. Because _lastNoAmmoSound starts
            // at -1 the first call plays, and calls at 1.0, 1.3 and 1.6 play only at 1.0 and 1.6.
            if (Time.time - _lastNoAmmoSound > 0.5f)
            {
                _lastNoAmmoSound = Time.time;
                _audioSource.pitch = 1f;
                _audioSource.PlayOneShot(R_UiSounds.Reload.Get());
            }
        }

        public void StopSound()
        {
            if (_audioSource.isPlaying)
            {
                _audioSource.Stop();
            }
        }

        public void PlayThis(AudioClip audioClip, float pitch)
        {
            // The pitch given here stays on the source until the next call sets it.
            _audioSource.pitch = pitch;
            _audioSource.PlayOneShot(audioClip);
        }
    }
}
