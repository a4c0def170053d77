/*
 * Sound manager that does nothing, since each ISoundManager method has an empty body.
 * GUISoundManager.GetSingleton returns a new one when no manager is alive, so callers can use the
 * sound interface without checking for null.
 */
namespace SeltaVel.Core.UiSounds
{
    using UnityEngine;

    public class MockSoundManager : ISoundManager
    {
        public void PlayThis(AudioClip audioClip, float pitch)
        {
        }

        public void PlayBeep()
        {
        }

        public void PlaySuccess()
        {
        }

        public void PlayFailure()
        {
        }

        public void PlayBuildSound()
        {
        }

        public void PlayRemoveSound()
        {
        }

        public void StopSound()
        {
        }

        public void PlayExplodingTextSound()
        {
        }

        public void PlayNoAmmoSound()
        {
        }

        public void PlayMouseOverSound()
        {
        }

        public void PlayClick()
        {
        }

        public void PlayHover()
        {
        }
    }
}
