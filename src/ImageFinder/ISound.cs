/*
 * A sound asset backed by an AudioClip that can start an asynchronous load.
 */
using SeltaVel.Effects.SoundSystem;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
    public interface ISound : IAsset<AudioClip>, IAudioClip
    {
        bool StartASyncLoad();
    }
}
