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
    /// Job 4: frame sequences made by GifCreator and played by GifReaderResources or, from a folder
    /// on disk, by GifReaderExternal.
    /// </summary>
    public class GifTests : AssetsWorld
    {
        /// <summary>
        /// Four captured frames in name order, red, red, blue and red again (red a 1x1 image, blue
        /// 2x2): the creator keeps three keyframes in that order, the first red used twice and the
        /// last red showing the same file. Played with steps of 0.25 s, a frame used n times is held
        /// while its time so far is at most n x 0.2 s, then the next one shows, wrapping at the end.
        /// </summary>
        [Fact]
        public void CapturedFramesBecomeKeyFramesThatPlayBackInTurn()
        {
            byte[] red = Png(1, 1, new Color32(255, 0, 0, 255));
            byte[] blue = Png(2, 2, new Color32(0, 0, 255, 255));
            File.WriteAllBytes(PathIn("Anim/a.png"), red);
            File.WriteAllBytes(PathIn("Anim/b.png"), red);
            File.WriteAllBytes(PathIn("Anim/c.png"), blue);
            File.WriteAllBytes(PathIn("Anim/d.png"), red);

            DirectoryInfo gif = GifCreator.Create(new DirectoryInfo(Path.Combine(Dir, "Anim")), "png");

            Assert.Equal(new[] { "0.png", "1.png", "gif.txt" }, gif.GetFiles().Select(f => f.Name).OrderBy(n => n).ToArray());
            var written = JsonConvert.DeserializeObject<List<KeyFrame>>(File.ReadAllText(Path.Combine(gif.FullName, "gif.txt")));
            Assert.Equal(new[] { 0, 1, 0 }, written.Select(k => k.NewFrame));
            Assert.Equal(new[] { 2, 1, 1 }, written.Select(k => k.TimesUsed));
            Assert.Equal(red, File.ReadAllBytes(Path.Combine(gif.FullName, "0.png")));
            Assert.Equal(blue, File.ReadAllBytes(Path.Combine(gif.FullName, "1.png")));

            var reader = new GifReaderResources("Anim/Gif");
            Assert.Equal(3, reader.KeyFrames.Count);
            Assert.Null(reader.KeyFrames[0].Texture);
            FrameDriver.Frame();

            var widths = new List<int>();
            for (int i = 0; i < 6; i++)
            {
                Timer.NextFrame();
                widths.Add(reader.NextImage(0.25f).width);
            }

            // 0.25 stays on red, 0.5 > 0.4 moves to blue, 0.25 > 0.2 moves to the last red, 0.25 > 0.2
            // wraps to the first red, 0.25 stays, 0.5 moves to blue.
            Assert.Equal(new[] { 1, 2, 1, 1, 1, 2 }, widths);
        }

        /// <summary>
        /// Four captured jpg frames, a 2x2 image twice, then a 3x3 and a 40x40 (a 6x6 compresses to the
        /// 2x2's byte length, which GifCreator tells frames apart by): the external reader gives each
        /// of the three keyframes its own image, the twice-used one the 2x2, and plays them.
        /// </summary>
        [Fact]
        public void TheExternalReaderGivesEachKeyFrameItsOwnImage()
        {
            byte[] small = Png(2, 2, new Color32(255, 0, 0, 255));
            File.WriteAllBytes(PathIn("Shots/0.jpg"), small);
            File.WriteAllBytes(PathIn("Shots/1.jpg"), small);
            File.WriteAllBytes(PathIn("Shots/2.jpg"), Png(3, 3, new Color32(0, 255, 0, 255)));
            File.WriteAllBytes(PathIn("Shots/3.jpg"), Png(40, 40, new Color32(0, 0, 255, 255)));

            var reader = new GifReaderExternal(GifCreator.Create(new DirectoryInfo(Path.Combine(Dir, "Shots"))));

            Assert.Equal(new[] { 2, 3, 40 }, reader.KeyFrames.Select(k => k.Texture.width).OrderBy(n => n));
            Assert.Equal(2, reader.KeyFrames.Single(k => k.TimesUsed == 2).Texture.width);
            Timer.NextFrame();
            Assert.Same(reader.KeyFrames[0].Texture, reader.NextImage(0.1f));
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
