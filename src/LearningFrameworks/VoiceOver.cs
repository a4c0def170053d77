using SeltaVel.Core.CSharp;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Core.LearningFrameworks
{
    /// <summary>
    ///     A player of a part of a sound track (vocal). Can be asked whether it has completed playing.
    ///     Plays a section that has been labelled.
    ///     Optimised for the case where there are many instantiations and multiple references.
    /// </summary>
    public class VoiceOver
    {
        /// <summary>
        ///     A class that can play a track
        /// </summary>
        private readonly VoiceOverTrack _track;

        /// <summary>
        ///     A label for a section of a track. Each label can reference multiple sections.
        /// </summary>
        private readonly string _label;

        /// <summary>
        ///     The source playing the track's information, which may be null.
        /// </summary>
        private AudioSource _sourceActive;

        /// <summary>
        ///     Have we playe this track?
        /// </summary>
        private bool _played = false;

        /// <summary>
        ///     Gets a vox track and some labelled sections
        /// </summary>
        /// <param name="track"> </param>
        /// <param name="label"></param>
        public VoiceOver(VoiceOverTrack track, string label)
        {
            _track = track;
            _label = label;
        }

        /// <summary>
        ///     Gets the label
        /// </summary>
        /// <returns></returns>
        public string Label()
        {
            return _label;
        }

        /// <summary>
        ///     Ask if the voiceover sound part has finished playing.
        /// </summary>
        /// <returns></returns>
        public bool HasFinishedPlaying()
        {
            // True before Play, and true again once the source stops playing.
            return _sourceActive == null || !_sourceActive.isPlaying;
        }

        /// <summary>
        ///     Asks if it has ever played
        /// </summary>
        /// <returns></returns>
        public bool HasPlayed()
        {
            return _played;
        }

        /// <summary>
        ///     Play the sound section of the track that is referred to by this voiceover object's label.
        /// </summary>
        /// <param name="source"> The audio source that will play it </param>
        public void Play(AudioSource source)
        {
            // Plays at most once until Reset. Later calls keep the first source.
            if (_played)
            {
                // do nothing. We've already played it.
            }
            else
            {
                // Set before PlayLabel, so if the label is unknown nothing plays, yet HasPlayed
                // still returns true.
                _played = true;
                _sourceActive = source;
                _track.PlayLabel(_label, source);
            }
        }

        /// <summary>
        ///     Return the voiceover to its virgin state, i.e. you can use it again.
        /// </summary>
        public void Reset()
        {
            // Dropping the source makes HasFinishedPlaying true at once, even if the old source is
            // still playing.
            _played = false;
            _sourceActive = null;
        }
    }
}
