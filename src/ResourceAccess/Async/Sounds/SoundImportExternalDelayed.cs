/*
 * Loads an audio file from disk through a coroutine on first request, and returns the shared empty
 * clip until the load has set Clip. Ready is always true, so callers take GetClip as it is and get
 * the real clip on a later call.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;
using System.Collections;
using System.IO;
using UnityEngine;

namespace SeltaVel.Core.ResourceAccess.Async.Sounds
{
    public class SoundImportExternalDelayed : SoundImportAbstract
    {
        private readonly string _filePath;
        private readonly AudioType _type;

        public SoundImportExternalDelayed(string filePath, AudioType type)
        {
            _filePath = filePath;
            _type = type;
        }

        public override AudioClip GetClip()
        {
            // Each call made before the load finishes starts another load.
            if (Clip == null)
            {
                CoroutineLaunch.StartThisCoroutine(LOAD());
            }

            return Clip ?? EmptyClip;
        }

        public override bool Ready => true;


        private IEnumerator LOAD()
        {
            bool adjusted = false;
            string adjustedPath = _filePath;
            try
            {
                // A '#' in a URL starts a fragment, so a path that contains one is read through a
                // copy with every '#' removed; for example, sounds/#a.wav becomes sounds/a.wav.
                if (_filePath.Contains("#"))
                {
                    adjustedPath = _filePath.Replace("#", "");

                    // A file already at the adjusted path is used as it is and kept; only a copy
                    // made here is deleted in finally.
                    if (!File.Exists(adjustedPath))
                    {
                        adjusted = true;
                        File.Copy(_filePath, adjustedPath, false);
                    }
                }

                using (WWW www = new WWW("file://" + adjustedPath))
                {
                    yield return www;
                    // The arguments ask for a 3D, non-streamed clip. A null or zero-length result
                    // is logged but still kept.
                    Clip = www.GetAudioClip(true, false, _type);

                    if (Clip == null)
                    {
                        AdvLogger.LogError(_filePath + " did not load a .wav at all");
                    }
                    else
                    {
                        if (Clip.length == 0f)
                        {
                            AdvLogger.LogError(_filePath + " loaded a .wave with a length of 0 seconds");
                        }
                    }
                }
            }
            finally
            {
                // Runs once the coroutine finishes or an exception leaves the try block, so a
                // temporary copy is removed either way.
                if (adjusted)
                {
                    File.Delete(adjustedPath);
                }
            }
        }
    }
}
