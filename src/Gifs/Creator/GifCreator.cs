using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using SeltaVel.Core.JsonPlus;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.Gifs.Creator
{
    /// <summary>
    /// Builds a "Gif" subfolder holding one copy of each distinct frame, renumbered from 0, plus a
    /// gif.txt index of the keyframes in playing order.
    /// </summary>
    public static class GifCreator
    {
        public static DirectoryInfo Create(DirectoryInfo directory, string ext = "jpg")
        {
            // In name order, as the frames were captured; the file system's own order may differ.
            FileInfo[] files = directory.GetFiles("*." + ext).OrderBy(f => f.Name, System.StringComparer.OrdinalIgnoreCase).ToArray();

            //get all the unique frames and keyframe them

            Dictionary<string, KeyFrame> hash = new Dictionary<string, KeyFrame>();
            List<KeyFrame> list = new List<KeyFrame>();

            // Next output number; it only advances when a frame is first seen, so output names
            // stay contiguous (0, 1, 2, ...).
            int newFrame = 0;
            for (int frame = 0; frame < files.Length; frame++)
            {
                using (FileStream fs = files[frame].OpenRead())
                {
                    // Frames are told apart by their byte length and a hash of their contents.
                    string contentKey;
                    using (SHA256 sha = SHA256.Create())
                        contentKey = fs.Length + ":" + System.Convert.ToBase64String(sha.ComputeHash(fs));

                    KeyFrame kf;

                    if (hash.TryGetValue(contentKey, out kf) && kf == list[list.Count - 1])
                    {
                        // A repeat of the frame just before adds to its use count; it gets no file
                        // of its own.
                        kf.TimesUsed++;
                    }
                    else
                    {
                        // Keeps the index of the first file with this content, which is the file
                        // that gets copied; a frame that comes back after others shows that file again.
                        list.Add(hash[contentKey] = kf != null ? new KeyFrame(kf.NewFrame, kf.Frame) : new KeyFrame(newFrame++, frame));
                    }
                }
            }

            // Only NewFrame and TimesUsed reach the JSON, because Frame and Texture are marked
            // JsonIgnore.
            string json = Helper.Write(list, TypeNameHandling.Auto, Formatting.Indented, PreserveReferencesHandling.None, DefaultValueHandling.Include, ReferenceLoopHandling.Error);

            string dest = Path.Combine(directory.FullName, "Gif");

            Directory.CreateDirectory(dest);

            // One keyframe per distinct frame, so each file is copied once.
            foreach (KeyFrame keyFrame in hash.Values)
            {
                string newName = keyFrame.NewFrame + "." + ext;

                string output = Path.Combine(dest, newName);

                string input = Path.Combine(directory.FullName, files[keyFrame.Frame].Name);

                // Overwrite is on, so running again over the same folder replaces earlier output.
                File.Copy(input, output, true);
            }


            string jsonPath = Path.Combine(dest, "gif.txt");
            File.WriteAllText(jsonPath, json);

            return new DirectoryInfo(dest);
        }
    }


    /// <summary>
    /// One keyframe: its output number, its source file index and how many captured files in a
    /// row show it.
    /// </summary>
    public class KeyFrame
    {
        public int NewFrame;

        [JsonIgnore]
        public int Frame;

        public int TimesUsed;

        [JsonIgnore]
        public Texture2D Texture;

        public KeyFrame(int newFrame, int frame)
        {
            Frame = frame;
            NewFrame = newFrame;
            // Starts at 1 because the frame that creates the entry is its first use.
            TimesUsed = 1;
        }
    }
}
