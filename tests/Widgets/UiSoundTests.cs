/*
 * Checks that the UI sound manager plays each sound at most once a frame, lets clicks repeat,
 * limits the no-ammo sound by elapsed time, and restores pitch after PlayThis.
 */
using SeltaVel.Core.UiSounds;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Widgets
{
    public class UiSoundTests : WidgetsWorld
    {
        [Fact]
        public void EachSoundPlaysAtMostOnceAFrameExceptClicksAndNoAmmoByTime()
        {
            var manager = new GameObject("ui sounds").AddComponent<GUISoundManager>();
            Assert.Same(manager, GUISoundManager.GetSingleton());
            AudioSource source = manager.GetComponent<AudioSource>();

            Timer.NextFrame();
            manager.PlayBeep();
            manager.PlayBeep();
            manager.PlaySuccess();
            manager.PlayFailure();
            manager.PlayFailure();
            // Beep, success and failure once each in one frame: 3.
            Assert.Equal(3, source.Played.Count);

            manager.PlayThis(AudioClip.Create("horn", 10, 1, 1000, false), 1.5f);
            Assert.Equal(1.5f, source.pitch);
            Timer.NextFrame();
            manager.PlayBeep();
            Assert.Equal(1f, source.pitch);
            manager.PlayClick();
            manager.PlayClick();
            // PlayThis makes 4, the beep in the new frame 5, and both clicks 7.
            Assert.Equal(7, source.Played.Count);

            manager.PlayNoAmmoSound();
            manager.PlayNoAmmoSound();
            // The second no-ammo sound is dropped; after 30 frames of 0.02 s, 0.6 s in all, it
            // plays again.
            Assert.Equal(8, source.Played.Count);
            FrameDriver.Frames(30, 0.02f);
            manager.PlayNoAmmoSound();
            Assert.Equal(9, source.Played.Count);
        }
    }
}
