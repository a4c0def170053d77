/*
 * Two gif readers play back a list of keyframes as a sequence of textures. GifReaderExternal reads
 * a JSON keyframe list and matching JPG files from a directory on disk. GifReaderResources reads
 * the list from a Unity Resources text asset and loads each texture in its own coroutine. Both
 * pass playback to a KeyframeTimer, which at most once per game frame counter value adds the
 * elapsed time and steps to the next keyframe once the current one has been shown for TimesUsed
 * times 0.2 seconds, wrapping back to the first. Each reader owns its own timer, so separate
 * readers advance independently.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SeltaVel.Core.Gifs.Creator;
using SeltaVel.Core.Help;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.Gifs.Reader
{
    public class GifReaderExternal : IGifReader
    {
        /// <summary>
        /// Every JPG directly inside the gif directory, searched by name to find each keyframe's
        /// image.
        /// </summary>
        private FileInfo[] _files;

        private KeyframeTimer _timer = new KeyframeTimer();

        public List<KeyFrame> KeyFrames { get; private set; } = new List<KeyFrame>();

        public GifReaderExternal(DirectoryInfo gifDirectory)
        {
            _files = gifDirectory.GetFiles("*.jpg");

            var infofile = Path.Combine(gifDirectory.FullName, "gif.txt");
            // gif.txt, as GifCreator writes it: a JSON list of keyframes stored next to the images.
            KeyFrames = Helper.Convert<List<KeyFrame>>(infofile, TypeNameHandling.None);

            // Each keyframe shows its own image, which GifCreator named after its NewFrame.
            for (int i = 0; i < KeyFrames.Count; i++)
            {
                var frame = KeyFrames[i];

                // If no file is named NewFrame plus ".jpg", Array.Find returns null and reading
                // FullName throws, so the constructor fails.
                frame.Texture = Aux.LoadJpg(Array.Find(_files, f => f.Name == frame.NewFrame + ".jpg").FullName);
            }
        }


        /// <summary>
        /// dt is the time since the previous call, in the same seconds that the timer compares
        /// against TimesUsed times 0.2.
        /// </summary>
        public Texture2D NextImage(float dt)
        {
            return _timer.Use(KeyFrames, dt);
        }

        /// <summary>
        /// Never reports a match, whatever object is passed.
        /// </summary>
        public bool IsTheSame(object comparison)
        {
            return false;
        }

        public void FinishedWith()
        {
         
        }
    }

    public class KeyframeTimer
    {
        private int iCurrent = 0;

        private float _dt = 0;

        /// <summary>
        /// Game frame counter value at the last update, so a second call within the same counted
        /// frame does not add dt twice.
        /// </summary>
        private ulong _lastUpdatedFrame;

        /// <summary>
        /// Leaves _lastUpdatedFrame as it is, so a call in the same counted frame still returns the
        /// first frame without adding time.
        /// </summary>
        public void Reset()
        {
            iCurrent = 0;
            _dt = 0;
        }

        /// <summary>
        /// Advances to the next frame once the current one has been shown long enough, and returns its texture
        /// </summary>
        public Texture2D Use(List<KeyFrame> frames, float dt)
        {
            // Example: a frame with TimesUsed 3 is held for 0.6 s. With dt 0.25 per frame, _dt
            // goes 0.25, 0.5, 0.75 and advances on the third update, dropping the 0.15 left over.
            if (GameTimer.Instance.FrameCounterUpdate > _lastUpdatedFrame)
            {
                _dt += dt;

                // An empty frame list throws here, and again at the return below.
                float timeBetweenFrames = frames[iCurrent].TimesUsed * 0.2f;

                if (_dt > timeBetweenFrames)
                {
                    _dt = 0;
                    iCurrent++;

                    if (iCurrent >= frames.Count)
                    {
                        iCurrent = 0;
                    }
                }

                _lastUpdatedFrame = GameTimer.Instance.FrameCounterUpdate;
            }
          
            return frames[iCurrent].Texture;
        }
    }

    public class GifReaderResources : IGifReader
    {
        private KeyframeTimer _timer = new KeyframeTimer();

        private readonly string _directory;

        public List<KeyFrame> KeyFrames { get; private set; } = new List<KeyFrame>();

        public GifReaderResources(string directory)
        {
            _directory = directory;
            var finalPath = Path.Combine(directory, "gif");

            var animTextAsset = Resources.Load<TextAsset>(finalPath);

            if (animTextAsset != null)
            {
                KeyFrames = Helper.ConvertJsonText<List<KeyFrame>>(animTextAsset.text, TypeNameHandling.Auto);

                for (int i = 0; i < KeyFrames.Count; i++)
                {
                    var file = KeyFrames[i];

                    // Each frame's coroutine can finish at any time, so NextImage may be called
                    // before every Texture has been assigned.
                    CoroutineLaunch.StartThisCoroutine(LoadAsync(file, directory + "/" + file.NewFrame));
                }
            }
            else
                AdvLogger.LogError("Did not manage to find gif in " + directory, LogOptions._AlertDevInGame);
        }

        /// <summary>
        /// Resources.LoadAsync takes the path without a file extension. If nothing loads, or the
        /// asset is not a Texture2D, the as cast leaves the frame's Texture null.
        /// </summary>
        public IEnumerator LoadAsync(KeyFrame frame, string path)
        {
            ResourceRequest asset = Resources.LoadAsync<Texture2D>(path);

            yield return asset;
            frame.Texture = asset.asset as Texture2D;
        }


        public Texture2D NextImage(float dt)
        {
            return _timer.Use(KeyFrames, dt);
        }

        public void ResetToFirstSlide()
        {
            _timer.Reset();
        }

        public void FinishedWith()
        {
        }

        /// <summary>
        /// Compares the directory the reader was built from, ignoring case, so a caller can tell
        /// whether this reader already serves a given Resources directory.
        /// </summary>
        public bool IsTheSame(object comparison)
        {
            if (comparison is string s)
                return _directory.Equals(s, StringComparison.InvariantCultureIgnoreCase);
            return false;
        }
    }
}
