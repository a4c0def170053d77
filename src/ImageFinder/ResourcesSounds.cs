/*
 * Base for built-in sound catalogues loaded from Unity Resources; these sources are never
 * personal, and only one of each type is registered. A sound is added either as a whole clip or as
 * labelled slices of one clip, read from a labels text asset.
 */
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.ResourceAccess;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
    public abstract class ResourcesSounds : SourceCommon<ISound>, ISoundSource
    {

        public override bool IsPersonal => false;
        public override bool IsSingleton => true;


        protected void Add(string location, params string[] hashes)
        {
            SoundResources soundRes = new SoundResources(new AudioClipLoader(location));

            foreach (string hash in hashes)
            {
                AddItem(hash, soundRes);
            }
        }


        public void AddLabelTrackClip(string pathToClip, string pathToLabels, string hashtagRoot)
        {
            AudioClipLoader loader = new AudioClipLoader(pathToClip);
            AudacityLabelsFile lab = new AudacityLabelsFile(Resources.Load<TextAsset>(pathToLabels).text);

            // Very rough maximum restriction on the number of clips.
            
            for (int i = 0; i < 100; i++)
            {

                // Labels are read by index until GetLabelName fails, with at most 100 read.
                if (!lab.GetLabelName(i, out string name)) break;
                
                if (lab.GetLabel(name, out ILabel l))
                {
                    // A root of "voice" and a label of "hello" give the tag "voice_hello".
                    string hash = hashtagRoot + "_" + name;

                    // All slices share one loader, and each slice keeps its own time window, which
                    // SoundBase.ResampleClip uses to cut the clip when it is first fetched.
                    SoundResources soundRes = new SoundResources(loader) {StartTime = l.StartTime, EndTime = l.StopTime};
                    AddItem(hash, soundRes);
                }    
            }
        }
    }
}
