/*
 * Tests that hashtags find images and sounds, that tag redirects work, that sounds are trimmed and
 * that voice packs register their clips. The constructor clears the static source lists and
 * redirect tables of ImageFinder and SoundFinder before each test, so sources added in one test do
 * not leak into the next. Each test writes image, wav or label files into the test folder and adds
 * a source for them. It then checks the lookup results: widths, sample counts and sample values
 * tie each result to the file it came from. Nested classes subclass the game's types to reach
 * protected statics, control a redirect rule and declare three kinds of voice pack.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SeltaVel.Core.ImageFinder;
using SeltaVel.Core.ImageFinder.CharacterClipPacks;
using SeltaVel.Core.ImageFinder.HashChanging;
using SeltaVel.Core.ResourceAccess;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Assets
{
    /// <summary>
    /// Job 5: hashtag lookup of images and sounds, tag redirects, sound trimming and voice packs.
    /// </summary>
    public class HashtagAssetTests : AssetsWorld
    {
        /// <summary>
        /// This subclass exists only so that Reset can reach ImageFinder's protected static
        /// _sources and HashChanger; both are static, so without the reset they would keep state
        /// between tests.
        /// </summary>
        private class Images : SeltaVel.Core.ImageFinder.ImageFinder
        {
            public static void Reset()
            {
                _sources.Clear();
                HashChanger = new HashChanger();
            }
        }

        /// <summary>
        /// Gives SoundFinder the same reset as Images.
        /// </summary>
        private class Sounds : SoundFinder
        {
            public static void Reset()
            {
                _sources.Clear();
                HashChanger = new HashChanger();
            }
        }

        /// <summary>A built-in sound source as the game declares them.</summary>
        private class BuiltInSounds : ResourcesSounds
        {
        }

        /// <summary>
        /// A redirect rule whose answer the test sets through Pass. Checks counts the calls to
        /// InternalCheck, so a test can tell whether the HashChanger asked the rule at all.
        /// </summary>
        private class Rule : HashChangerBase
        {
            public bool Pass;
            public int Checks;

            public Rule(string replacement) : base(replacement)
            {
            }

            protected override bool InternalCheck()
            {
                Checks++;
                return Pass;
            }
        }

        private class Pack : CharacterClipsResources
        {
            public Pack()
            {
                // The entries go in pairs of resource path and clip name. The test expects only
                // "hello" (from Voices/hi) and "bye", so the last, unpaired path gives no clip.
                Stuff = new[] { "Voices/hi", "hello", "Voices/bye", "bye", "Voices/unpaired" };
            }

            public override string HashName => "pack";
            public override string Name => "Pack";
            public override string Description => "";

            // Packs stay locked: nothing unlocks a paid pack here, and the lookup never asks.
            public override bool IsUnlocked(out string dlcName)
            {
                dlcName = HashName;
                return false;
            }
        }

        private class Labelled : CharacterClipsAudacityResources
        {
            /// <summary>
            /// Both are resource paths without an extension; they match the files Voices/labels.txt
            /// and Voices/count.wav that the voice-pack test writes.
            /// </summary>
            public override string LabelTrack => "Voices/labels";
            public override string ClipTrack => "Voices/count";
            public override string HashName => "anna";
            public override string Name => "Anna";
            public override string Description => "";

            // Packs stay locked: nothing unlocks a paid pack here, and the lookup never asks.
            public override bool IsUnlocked(out string dlcName)
            {
                dlcName = HashName;
                return false;
            }
        }

        private class Anime : AnimeVoiceBasic
        {
            /// <summary>
            /// Records each hash passed to HashBeingAdded, so the test can count them and check
            /// their order.
            /// </summary>
            public readonly List<string> Added = new List<string>();

            /// <summary>
            /// The test writes its files under Dir/Bundles/voices with names starting "V_",
            /// matching the folder given here and Code.
            /// </summary>
            public Anime(string dir) : base(dir, "voices")
            {
            }

            protected override string Code => "V";
            public override string HashName => "anime";
            public override string Name => "Anime";
            public override string Description => "";

            // Packs stay locked: nothing unlocks a paid pack here, and the lookup never asks.
            public override bool IsUnlocked(out string dlcName)
            {
                dlcName = HashName;
                return false;
            }

            protected override void HashBeingAdded(string hash) => Added.Add(hash);
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test.
        /// </summary>
        public HashtagAssetTests()
        {
            Images.Reset();
            Sounds.Reset();
        }

        /// <summary>Mono 16-bit at 100 Hz whose sample i is i x 100, read back as i x 100 / 32768.</summary>
        private static byte[] CountingWav(int count)
        {
            return Wav(100, Enumerable.Range(0, count).Select(i => (short)(i * 100)).ToArray());
        }

        /// <summary>
        /// Gives a 3-wide image tagged #boat and #grey, a 4-wide #boat image in a subfolder, a
        /// 2-wide #small image and a 5-wide file with no tag. The widths tell the tests which file
        /// a lookup returned.
        /// </summary>
        private void MakeImageFolder()
        {
            File.WriteAllBytes(PathIn("ships/frigate #boat #grey.png"), Png(3, 3, new Color32(128, 128, 128, 255)));
            File.WriteAllBytes(PathIn("ships/sub/sloop #boat.png"), Png(4, 4, new Color32(0, 0, 255, 255)));
            File.WriteAllBytes(PathIn("ships/tiny #small.png"), Png(2, 2, new Color32(0, 0, 0, 255)));
            File.WriteAllBytes(PathIn("ships/untagged.png"), Png(5, 5, new Color32(0, 0, 0, 255)));
        }

        [Fact]
        public void ImageFinderGivesAnImageFromATaggedFolder()
        {
            MakeImageFolder();
            Images.AddSource(new SourceAdHocImageFolder(Path.Combine(Dir, "ships"), true));

            Assert.True(Images.GetImage("#grey", out Texture2D grey, false));
            Assert.Equal(3, grey.width);
            Assert.Equal(new Color32(128, 128, 128, 255), grey.GetPixels32()[0]);
            Assert.True(Images.GetImage("#boat", out Texture2D boat, false));
            // Either #boat image is accepted: the 3-wide frigate or the 4-wide sloop from the
            // subfolder.
            Assert.Contains(boat.width, new[] { 3, 4 });
        }

        [Fact]
        public void ImageLookupRefusesBadTagsUnknownTagsNarrowImagesAndOtherPeoplesSources()
        {
            MakeImageFolder();
            File.WriteAllBytes(PathIn("shared/harbour #port.png"), Png(3, 3, new Color32(0, 0, 0, 255)));
            Images.AddSource(new SourceAdHocImageFolder(Path.Combine(Dir, "ships"), true));
            Images.AddSource(new SourceAdHocImageFolder(Path.Combine(Dir, "shared"), false));

            // A tag must start with '#', a bare "#" is refused, and a file without a tag cannot be
            // found by its plain name.
            Assert.False(Images.GetImage("grey", out _, false));
            Assert.False(Images.GetImage("#", out _, false));
            Assert.False(Images.GetImage("#untagged", out _, false));
            // Two pixels wide is too narrow to use, though the texture is still handed out.
            Assert.False(Images.GetImage("#small", out Texture2D tiny, false));
            // The narrow 2-wide texture is still handed out, even though the lookup reports
            // failure.
            Assert.Equal(2, tiny.width);
            Assert.False(Images.GetImage("#port", out _, true));
            Assert.True(Images.GetImage("#port", out _, false));
            Assert.True(Images.GetImage("#grey", out _, true));
        }

        /// <summary>
        /// A redirect made at real time 100 hands out the replacement for 10 s without asking its
        /// rule; after that the rule is asked, and once it passes the tag is used as it is.
        /// </summary>
        [Fact]
        public void HashChangerRedirectsATagUntilItsRulePasses()
        {
            MakeImageFolder();
            Images.AddSource(new SourceAdHocImageFolder(Path.Combine(Dir, "ships"), true));
            // The test sets real time by hand, so the redirect timing does not depend on a clock.
            Timer.RealTimeSinceStartUpCache = 100;
            var rule = new Rule("grey") { Pass = true };
            Images.HashChanger.AddHashAlteration("boat", rule);
            // A second redirect for the same tag has no visible effect here. The lookup at 110
            // gives grey's 3-wide image, and at 110.5 "boat" comes back unchanged although this
            // rule never passes.
            Images.HashChanger.AddHashAlteration("boat", new Rule("small"));

            // Time 110 is 10 s after the redirect was added at 100: the replacement is handed out
            // and the rule is not asked, so Checks stays 0.
            Timer.RealTimeSinceStartUpCache = 110;
            Assert.True(Images.GetImage("#boat", out Texture2D early, false));
            Assert.Equal(3, early.width);
            Assert.Equal(0, rule.Checks);

            Timer.RealTimeSinceStartUpCache = 110.5f;
            // At 110.5 the rule is asked once and passes, so the tag is used as it is. The second
            // Change does not ask again, because Checks stays at 1.
            Assert.Equal("boat", Images.HashChanger.Change("boat"));
            Assert.Equal("boat", Images.HashChanger.Change("boat"));
            Assert.Equal(1, rule.Checks);
            // A tag with no redirect passes through unchanged.
            Assert.Equal("frigate", Images.HashChanger.Change("frigate"));
        }

        [Fact]
        public void SoundFinderGivesATaggedWavFromAFolder()
        {
            File.WriteAllBytes(PathIn("sfx/beep #alarm.wav"), CountingWav(10));
            // The .meta file is there to check that the final listing keeps it and leaves no extra
            // file behind.
            File.WriteAllBytes(PathIn("sfx/beep #alarm.wav.meta"), new byte[0]);
            Sounds.AddSource(new SourceAdHocSoundFolder(Path.Combine(Dir, "sfx"), false));

            Assert.True(Sounds.GetClip("#alarm", out AudioClip clip, false));

            // Ten samples at 100 Hz; the last one is 9 x 100.
            Assert.Equal(10, clip.samples);
            Assert.Equal(100, clip.frequency);
            var data = new float[10];
            clip.GetData(data, 0);
            Assert.Equal(900 / 32768f, data[9]);
            // The '#'-free copy made for loading is gone again; the original stays.
            Assert.Equal(new[] { "beep #alarm.wav", "beep #alarm.wav.meta" }, Directory.GetFiles(Path.Combine(Dir, "sfx")).Select(Path.GetFileName).OrderBy(n => n).ToArray());
        }

        /// <summary>
        /// At 100 Hz, 0.25 s to 0.75 s is 50 frames starting at frame 25. A stereo clip keeps 50
        /// frames of two channels, so it lasts 0.5 s as well.
        /// </summary>
        [Fact]
        public void SoundTrimKeepsTheFramesBetweenStartAndEnd()
        {
            File.WriteAllBytes(PathIn("Clips/count.wav"), CountingWav(100));
            // The samples are interleaved: the left channel of frame i is i x 100 and the right is
            // -i x 100.
            short[] stereo = Enumerable.Range(0, 100).SelectMany(i => new[] { (short)(i * 100), (short)(-i * 100) }).ToArray();
            File.WriteAllBytes(PathIn("Clips/stereo.wav"), Wav(100, stereo, 2));

            // Trimming 0.25 s to 0.75 s at 100 Hz keeps frames 25 to 74. The first kept value is
            // 25 x 100 = 2500 and the last is 74 x 100 = 7400.
            var mono = new SoundResources(new AudioClipLoader("Clips/count")) { StartTime = 0.25f, EndTime = 0.75f };
            Assert.True(mono.GetBaseType(out AudioClip monoClip));
            Assert.Equal(50, monoClip.samples);
            var monoData = new float[50];
            monoClip.GetData(monoData, 0);
            Assert.Equal(2500 / 32768f, monoData[0]);
            Assert.Equal(7400 / 32768f, monoData[49]);

            var two = new SoundResources(new AudioClipLoader("Clips/stereo")) { StartTime = 0.25f, EndTime = 0.75f };
            Assert.True(two.GetBaseType(out AudioClip stereoClip));
            Assert.Equal(50, stereoClip.samples);
            // The length counts frames, not samples: 50 frames at 100 Hz is 0.5 s for both
            // channels.
            Assert.Equal(0.5f, stereoClip.length);
            var stereoData = new float[100];
            stereoClip.GetData(stereoData, 0);
            // Index 1 is the right channel of the first kept frame (-2500); index 99 is the right
            // channel of frame 74 (-7400).
            Assert.Equal(-2500 / 32768f, stereoData[1]);
            Assert.Equal(-7400 / 32768f, stereoData[99]);
        }

        [Fact]
        public void UntrimmedSoundIsTheLoadedClipAndAHundredthOfASecondIsTooShort()
        {
            File.WriteAllBytes(PathIn("Clips/count.wav"), CountingWav(100));
            File.WriteAllBytes(PathIn("Clips/click.wav"), CountingWav(1));

            Assert.True(new SoundResources(new AudioClipLoader("Clips/count")).GetBaseType(out AudioClip whole));
            // With no trim, the exact clip that Resources loaded is returned, not a copy.
            Assert.Same(Resources.Load<AudioClip>("Clips/count"), whole);

            // One sample at 100 Hz is 0.01 s. The test expects this to be refused, yet the clip is
            // still handed out.
            Assert.False(new SoundResources(new AudioClipLoader("Clips/click")).GetBaseType(out AudioClip click));
            Assert.Equal(0.01f, click.length);
            // A resource path with no file gives false.
            Assert.False(new SoundResources(new AudioClipLoader("Clips/missing")).GetBaseType(out _));
        }

        /// <summary>
        /// Labels (0.25 s, 0.5 s) "Yes" and (0.5 s, 0.75 s) "No" over the 100 Hz counting clip: "yes"
        /// gives 25 frames from frame 25, "no" 25 frames from frame 50.
        /// </summary>
        [Fact]
        public void VoicePacksRegisterTheirClipsUnderThePackName()
        {
            File.WriteAllBytes(PathIn("Voices/hi.wav"), CountingWav(10));
            File.WriteAllBytes(PathIn("Voices/bye.wav"), CountingWav(20));
            File.WriteAllBytes(PathIn("Voices/count.wav"), CountingWav(100));
            // Each line is tab-separated start, end and label. The labels come back lowercased as
            // clip names, "yes" and "no".
            File.WriteAllText(PathIn("Voices/labels.txt"), "0.25\t0.5\tYes\r\n0.5\t0.75\tNo\r\n");
            File.WriteAllBytes(PathIn("Bundles/voices/V_001_Start1.wav"), CountingWav(30));
            File.WriteAllBytes(PathIn("Bundles/voices/V_002_Start2.wav"), CountingWav(30));
            // Nothing is overridden, so this source behaves as the game's own built-in sound
            // source. Adding it to Sounds lets clips that packs register in it be found by
            // hashtag.
            var source = new BuiltInSounds();
            Sounds.AddSource(source);

            var pack = new Pack();
            pack.Add(source);
            Assert.Equal(new[] { "hello", "bye" }, pack.EnumerateClipnames().ToArray());
            // The hashtag is the pack's HashName, an underscore and the clip name; "bye" is
            // Voices/bye.wav with 20 samples.
            Assert.True(Sounds.GetClip("#pack_bye", out AudioClip bye, false));
            Assert.Equal(20, bye.samples);

            var labelled = new Labelled();
            labelled.Add(source);
            Assert.Equal(new[] { "yes", "no" }, labelled.EnumerateClipnames().ToArray());
            Assert.True(Sounds.GetClip("#anna_no", out AudioClip no, false));
            // The "No" label, 0.5 s to 0.75 s, is frames 50 to 74 at 100 Hz, so 25 samples
            // starting at 50 x 100 = 5000.
            Assert.Equal(25, no.samples);
            var noData = new float[1];
            no.GetData(noData, 0);
            Assert.Equal(5000 / 32768f, noData[0]);

            // Registers the same label track under the prefix "music" without a pack class, giving
            // #music_yes and #music_no.
            source.AddLabelTrackClip("Voices/count", "Voices/labels", "music");
            Assert.True(Sounds.GetClip("#music_yes", out AudioClip yes, false));
            Assert.Equal(25, yes.samples);

            var anime = new Anime(Path.Combine(Dir, "Bundles"));
            anime.Add(source);
            // The test expects 126 hashes from the two bundle files. The first is "anime_start",
            // taken from V_001_Start1, and #anime_victory finds no clip in this setup.
            Assert.Equal(126, anime.Added.Count);
            Assert.Equal("anime_start", anime.Added[0]);
            Assert.True(Sounds.GetClip("#anime_start", out AudioClip start, false));
            Assert.Equal(30, start.samples);
            Assert.False(Sounds.GetClip("#anime_victory", out _, false));
        }
    }
}
