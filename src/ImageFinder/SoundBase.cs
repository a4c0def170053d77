using SeltaVel.Effects.SoundSystem;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
    /// <summary>
    /// Sound with an optional time window; EndTime at infinity means the whole clip is used.
    /// </summary>
    public abstract class SoundBase : ISound
    {
        public float StartTime = 0;

        public float EndTime = float.PositiveInfinity;

        public float ClipDuration { get; protected set; }

        public bool _resampledAlready;
        
        public abstract bool GetBaseType(out AudioClip tex);

        public abstract string Name { get; }

        /// <summary>
        /// Maintains the illusion of sync.
        /// </summary>
        public abstract bool StartASyncLoad();

        public AudioClip AudioClip
        {
            get => GetBaseType(out AudioClip clip) ? clip : null;
        }
  
        // Troublesome resamplings!
        public AudioClip ResampleClip(AudioClip clip)
        {
            // Cuts the clip only once per instance, and only when EndTime was set.
            if (EndTime != float.PositiveInfinity && !_resampledAlready)
            {
                _resampledAlready = true;
                int srcFrequency = clip.frequency;
                
                // Calculate the number of samples. Multichannel sounds store all channels at once,
                // so we have to multiply the amount of data we actually process and store
                // by the number of channels.
                
                int totalNumSamples = (int)((EndTime - StartTime) * srcFrequency * clip.channels);
                float[] nSamples = new float[totalNumSamples];
                // Offset is in sample frames (seconds times frequency), while the buffer length
                // counts every channel.
                clip.GetData(nSamples, (int) (srcFrequency * StartTime));

                // Length argument counts frames per channel.
                AudioClip newClip = AudioClip.Create("Copy", totalNumSamples / clip.channels, clip.channels, clip.frequency, false);
            
                newClip.SetData(nSamples, 0);

                return newClip;
            }

            return clip; 
        }

        public float TimeBeforeRestartCanBePerformed => 0;
    }
}
