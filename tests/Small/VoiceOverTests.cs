/*
 * Checks that a voice-over track plays one tagged section on an AudioSource once, and that the
 * label parser keeps only well-formed lines. The track is built either from a WAV and an Audacity
 * label file found under the resource roots, or from a clip and label text. The constructor points
 * Resources.Roots at the test's temporary folder, and Dispose restores the default before the base
 * World's teardown. As a result, "Vox/intro" in the first test resolves to files written into Dir,
 * and SilentWav supplies the WAV bytes that track loads.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SeltaVel.Core.LearningFrameworks;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Small
{
    /// <summary>
    /// Job 1: Audacity label files and voice-overs of labelled clip sections.
    /// </summary>
    public class VoiceOverTests : SmallWorld
    {
        public VoiceOverTests()
        {
            // Only this test's folder is searched, so the files the tests write are the ones
            // loaded.
            Resources.Roots = new List<string> { Dir };
        }

        public override void Dispose()
        {
            // Set back before base.Dispose, so no later test looks in this test's folder.
            Resources.Roots = new List<string> { "Resources" };
            base.Dispose();
        }

        /// <summary>A mono 16-bit PCM WAV of silence.</summary>
        private static byte[] SilentWav(int frequency, int frames)
        {
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
            // The RIFF size counts what follows this field: "WAVE", the 24-byte fmt chunk and the
            // 8-byte data header (36 bytes), then 2 bytes per frame.
            w.Write(36 + frames * 2);
            w.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write((short)1);
            w.Write((short)1);
            w.Write(frequency);
            // Byte rate is the sample rate times 2 bytes per mono 16-bit frame; 8000 Hz gives
            // 16000.
            w.Write(frequency * 2);
            w.Write((short)2);
            w.Write((short)16);
            w.Write(System.Text.Encoding.ASCII.GetBytes("data"));
            // Data length in bytes: 80000 frames give 160000.
            w.Write(frames * 2);
            for (int i = 0; i < frames; i++)
                w.Write((short)0);
            w.Flush();
            return m.ToArray();
        }

        [Fact]
        public void VoiceOverPlaysItsLabelledSectionOnceFromTheResourcesTrack()
        {
            Directory.CreateDirectory(Path.Combine(Dir, "Vox"));
            // 80000 frames at 8000 Hz make a 10 s clip, which runs past the section's 4.5 s stop.
            File.WriteAllBytes(Path.Combine(Dir, "Vox", "intro.wav"), SilentWav(8000, 8000 * 10));
            // The tag is written "Welcome" and asked for as "welcome" below; the last test shows
            // tags are kept in lower case.
            WriteFile("Vox/intro_labels.txt", "3\t4.5\tWelcome\r\n");

            var track = new VoiceOverTrack("Vox/intro", "Vox/intro_labels");
            var source = new GameObject("speaker").AddComponent<AudioSource>();
            var over = new VoiceOver(track, "welcome");

            // Before any play, a voice-over counts as finished and not played.
            Assert.True(over.HasFinishedPlaying());
            Assert.False(over.HasPlayed());

            over.Play(source);

            // The clip starts 3 s in and is scheduled to stop 4.5 - 3 = 1.5 s later on the DSP clock.
            Assert.Same(track.ReturnClip(), source.clip);
            // The ranges leave room for the clocks to move between Play and the check.
            Assert.InRange(source.time, 3f, 3.5f);
            Assert.InRange(source.ScheduledEndTime - AudioSettings.dspTime, 1.0, 1.5);
            Assert.True(over.HasPlayed());
            Assert.False(over.HasFinishedPlaying());

            // A played voice-over does not play again until it is reset.
            over.Play(source);
            // Played records each Play call on the source; a single entry means the second Play
            // was skipped.
            Assert.Single(source.Played);

            over.Reset();
            Assert.False(over.HasPlayed());
            Assert.True(over.HasFinishedPlaying());
        }

        [Fact]
        public void VoiceOverFinishesWhenTheSectionHasPlayedOut()
        {
            var clip = AudioClip.Create("vox", 8000 * 2, 1, 8000, false);
            var track = new VoiceOverTrack(clip, new AudacityLabelsFile("0\t0.05\tblip\n"));
            var source = new GameObject("speaker").AddComponent<AudioSource>();
            var over = new VoiceOver(track, "blip");

            over.Play(source);
            Assert.False(over.HasFinishedPlaying());

            // 150 ms is three times the 0.05 s section, so its scheduled end has passed.
            Thread.Sleep(150);
            Assert.True(over.HasFinishedPlaying());
        }

        [Fact]
        public void UnknownLabelLeavesTheSourceSilent()
        {
            var clip = AudioClip.Create("vox", 8000, 1, 8000, false);
            var track = new VoiceOverTrack(clip, new AudacityLabelsFile("0\t0.5\tblip\n"));
            var source = new GameObject("speaker").AddComponent<AudioSource>();

            track.PlayLabel("missing", source);

            Assert.Empty(source.Played);
            Assert.False(source.isPlaying);
        }

        [Fact]
        public void LabelsFileKeepsWellFormedLinesByLowerCaseTagInFileOrder()
        {
            // Kept: "Hello", "Bye" and the last "hello". Dropped: the line with no tabs, "7\t8"
            // with no tag, and "9\tx\tBad" whose stop is not a number.
            var file = new AudacityLabelsFile("1.5\t2.25\tHello\r\n3\t4.5\tBye\r\nno tabs here\n7\t8\n9\tx\tBad\n5\t6\thello\n");

            Assert.True(file.GetLabel("BYE", out ILabel bye));
            Assert.Equal(3f, bye.StartTime);
            Assert.Equal(4.5f, bye.StopTime);

            // Two sections share the tag "hello"; either may be picked.
            for (int i = 0; i < 20; i++)
            {
                Assert.True(file.GetLabel("hello", out ILabel hello));
                Assert.True(hello.StartTime == 1.5f && hello.StopTime == 2.25f || hello.StartTime == 5f && hello.StopTime == 6f);
            }

            // Names come back by index, lower-cased, in the order the kept lines appear.
            Assert.True(file.GetLabelName(0, out string first));
            Assert.Equal("hello", first);
            Assert.True(file.GetLabelName(1, out string second));
            Assert.Equal("bye", second);
            Assert.True(file.GetLabelName(2, out string third));
            Assert.Equal("hello", third);
            Assert.False(file.GetLabelName(3, out string none));
            Assert.Equal("", none);
            Assert.False(file.GetLabelName(-1, out _));

            Assert.False(file.GetLabel("bad", out ILabel missing));
            Assert.Null(missing);
        }
    }
}
