using System.IO;
using SeltaVel.Core.AssetReadWrite.Wav;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Assets
{
    /// <summary>
    /// Job 3: WAV export of a clip's samples.
    /// </summary>
    public class WavExporterTests : AssetsWorld
    {
        /// <summary>
        /// The exporter writes 16-bit mono at 44.1 kHz and scales by 32000: 0.5 becomes 16000, -0.25
        /// becomes -8000 (bytes 0xC0 0xE0), 1 becomes 32000. A 16-bit reader divides by 32768.
        /// </summary>
        [Fact]
        public void ExportedClipReadsBackAsItsSamples()
        {
            AudioClip clip = AudioClip.Create("tone", 4, 1, 44100, false);
            clip.SetData(new[] { 0.5f, -0.25f, 0f, 1f }, 0);
            string file = PathIn("tone.wav");

            WavExporter.WavToFile(clip, "tone", file);

            AudioClip back = new WWW("file://" + file).GetAudioClip(false, false, AudioType.WAV);
            Assert.Equal(44100, back.frequency);
            Assert.Equal(1, back.channels);
            Assert.Equal(4, back.samples);
            var samples = new float[4];
            back.GetData(samples, 0);
            Assert.Equal(new[] { 16000 / 32768f, -8000 / 32768f, 0f, 32000 / 32768f }, samples);
        }

        /// <summary>
        /// A stereo clip of 3 frames at 8 kHz reads back as such, its last sample -1 as -32000.
        /// </summary>
        [Fact]
        public void WavHeadersComeFromTheClip()
        {
            AudioClip clip = AudioClip.Create("stereo", 3, 2, 8000, false);
            clip.SetData(new[] { 0f, 0f, 0f, 0f, 0f, -1f }, 0);
            string file = PathIn("stereo.wav");

            WavExporter.WavToFile(clip, "stereo", file);

            AudioClip back = new WWW("file://" + file).GetAudioClip(false, false, AudioType.WAV);
            Assert.Equal(new[] { 8000, 2, 3 }, new[] { back.frequency, back.channels, back.samples });
            var samples = new float[6];
            back.GetData(samples, 0);
            Assert.Equal(-32000 / 32768f, samples[5]);
        }

        [Fact]
        public void AClipUnityNeverMadeWritesNoFile()
        {
            string file = PathIn("none.wav");

            WavExporter.WavToFile(new AudioClip(), "none", file);
            WavExporter.WavToFile(null, "none", file);

            Assert.False(File.Exists(file));
        }
    }
}
