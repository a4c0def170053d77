using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SeltaVel.Core.Gifs.Creator;
using SeltaVel.Core.Gifs.Reader;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Assets
{
    /// <summary>
    /// Job 4: frame sequences made by GifCreator and played by GifReaderResources.
    /// </summary>
    public class GifTests : AssetsWorld
    {
        /// <summary>
        /// Three captured frames, two of them the same red 1x1 image: the creator keeps two key
        /// frames, the red one used twice. Played with steps of 0.25 s, a frame used n times is held
        /// while its time so far is at most n x 0.2 s (red 0.4 s, blue 0.2 s), then the next one
        /// shows, wrapping at the end.
        /// </summary>
        [Fact]
        public void CapturedFramesBecomeKeyFramesThatPlayBackInTurn()
        {
            byte[] red = Png(1, 1, new Color32(255, 0, 0, 255));
            byte[] blue = Png(2, 2, new Color32(0, 0, 255, 255));
            File.WriteAllBytes(PathIn("Anim/a.png"), red);
            File.WriteAllBytes(PathIn("Anim/b.png"), blue);
            File.WriteAllBytes(PathIn("Anim/c.png"), red);

            DirectoryInfo gif = GifCreator.Create(new DirectoryInfo(Path.Combine(Dir, "Anim")), "png");

            Assert.Equal(new[] { "0.png", "1.png", "gif.txt" }, gif.GetFiles().Select(f => f.Name).OrderBy(n => n).ToArray());
            var written = JsonConvert.DeserializeObject<List<KeyFrame>>(File.ReadAllText(Path.Combine(gif.FullName, "gif.txt")));
            KeyFrame repeated = written.Single(k => k.TimesUsed == 2);
            KeyFrame once = written.Single(k => k.TimesUsed == 1);
            Assert.Equal(red, File.ReadAllBytes(Path.Combine(gif.FullName, repeated.NewFrame + ".png")));
            Assert.Equal(blue, File.ReadAllBytes(Path.Combine(gif.FullName, once.NewFrame + ".png")));

            var reader = new GifReaderResources("Anim/Gif");
            Assert.Equal(2, reader.KeyFrames.Count);
            Assert.Null(reader.KeyFrames[0].Texture);
            FrameDriver.Frame();

            var widths = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                Timer.NextFrame();
                widths.Add(reader.NextImage(0.25f).width);
            }

            // Red first: 0.25 stays, 0.5 > 0.4 moves to blue, 0.25 > 0.2 wraps to red, 0.25 stays,
            // 0.5 moves to blue. Blue first: 0.25 > 0.2 moves to red, 0.5 > 0.4 wraps to blue...
            int[] expected = repeated.NewFrame == 0 ? new[] { 1, 2, 1, 1, 2 } : new[] { 1, 1, 2, 1, 1 };
            Assert.Equal(expected, widths);
        }

        [Fact]
        public void TheTimerMovesAtMostOnceAGameFrame()
        {
            File.WriteAllBytes(PathIn("Anim/a.png"), Png(1, 1, new Color32(255, 0, 0, 255)));
            File.WriteAllBytes(PathIn("Anim/b.png"), Png(2, 2, new Color32(0, 0, 255, 255)));
            GifCreator.Create(new DirectoryInfo(Path.Combine(Dir, "Anim")), "png");
            var reader = new GifReaderResources("Anim/Gif");
            FrameDriver.Frame();
            int first = reader.KeyFrames[0].Texture.width;

            Timer.NextFrame();
            Assert.Equal(first, reader.NextImage(0.15f).width);
            // Same game frame: the extra 0.15 s is ignored, so 0.2 s has not passed yet.
            Assert.Equal(first, reader.NextImage(0.15f).width);
            Timer.NextFrame();
            Assert.NotEqual(first, reader.NextImage(0.15f).width);
        }
    }
}
