using SeltaVel.Core.CSharp;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Widgets;
using UnityEngine;

namespace SeltaVel.Core.LearningFrameworks
{
    /// <summary>
    ///     A wrapper for an audio clip (presumed to a voice over) and a collection of labels describing sections of it that
    ///     are interesting.
    ///     Probably optimised for the the case of a single instantiation and multiple references.
    /// </summary>
    public class VoiceOverTrack
    {
        /// <summary>
        ///     The audioclip which is probably going to be a voiceover
        /// </summary>
        private readonly AudioClip _clip;

        /// <summary>
        ///     Interesting sections of audio clips
        /// </summary>
        private readonly ILabelsFile _labels;

        /// <summary>
        ///     Loads the file from the resources folder
        /// </summary>
        /// <param name="clip"> The path to a voiceover within the resources folder </param>
        /// <param name="labels"> The path to a collection of labels inside the resources folder </param>
        public VoiceOverTrack(string clip, string labels)
        {
            // Resources.Load returns null for a missing asset. The labels asset must exist, since
            // .text is read straight away, while a missing clip only matters when played.
            _clip = Resources.Load<AudioClip>(clip);
            _labels = new AudacityLabelsFile(Resources.Load<TextAsset>(labels).text);
        }

        /// <summary>
        ///     Wraps an already loaded clip and its labels
        /// </summary>
        /// <param name="clip"> An audioClip , probably a voiceover </param>
        /// <param name="labels"> A collection of labels that defines sections of interest on the audio clip </param>
        public VoiceOverTrack(AudioClip clip, ILabelsFile labels)
        {
            _clip = clip;
            _labels = labels;
        }

        /// <summary>
        ///     Play the section of the AudioClip that relates to a particular label
        /// </summary>
        /// <param name="labelTag">
        ///     The descriptor of a section of the audio clip. If there are multiple sections with the same
        ///     descriptor, one is played at random.
        /// </param>
        /// <param name="source">
        ///     The audio source that will play it. Should have its aduio clip property set to null. If iit has
        ///     an audioclip set, the clip will be played instead of the labelled section. Ensure a spatial blend of 0.
        /// </param>
        public void PlayLabel(string labelTag, AudioSource source)
        {
            // An unknown tag plays nothing and raises no error.
            if (_labels.GetLabel(labelTag, out ILabel label))
            {
                // Label times are seconds from the start of the clip. When a tag has several
                // sections, GetLabel picks one at random.
                source.PlayFromTill(_clip, label.StartTime, label.StopTime);
            }
        }

        /// <summary>
        ///     Gives you the name of a label. They are in the order they were added.
        /// </summary>
        /// <param name="index"> The index you are interested in, should be between 0 and the total - 1 </param>
        /// <param name="labelName"> The name of that label'</param>
        /// <returns>
        ///     True if the name has been found. Will return false if the name hasn't been found of the index is
        ///     out of bounds.
        /// </returns>
        public bool GetLabelName(int index, out string labelName)
        {
            // Indices count labels in the order they were added, so a tag with several sections
            // appears more than once.
            return _labels.GetLabelName(index, out labelName);
        }

        /// <summary>
        ///     Returns the clip
        /// </summary>
        /// <returns></returns>
        public AudioClip ReturnClip()
        {
            return _clip;
        }
    }
}
