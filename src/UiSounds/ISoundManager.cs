/*
 * Plays UI sounds, either a given AudioClip at a chosen pitch or one of the fixed beep, result,
 * build, remove, hover and click sounds, and can stop playback.
 */
using UnityEngine;

namespace SeltaVel.Core.UiSounds
{
    /// <summary>IUI Sounds</summary>
    public interface ISoundManager
    {
        void PlayThis(AudioClip audioClip, float pitch);
        void PlayBeep();
        void PlaySuccess();
        void PlayFailure();
        void PlayBuildSound();
        void PlayRemoveSound();
        void StopSound();
        void PlayExplodingTextSound();
        void PlayNoAmmoSound();
        void PlayMouseOverSound();
        void PlayClick();
        void PlayHover();
    }
}
