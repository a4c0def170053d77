using SeltaVel.Core.CSharp;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.LearningFrameworks
{
    /// <summary>
    ///     A simple labelling of a part of an audio clip
    /// </summary>
    public class Label : ILabel
    {
        /// <summary>
        ///     Gets a label
        /// </summary>
        /// <param name="start"> Where the label begins in seconds </param>
        /// <param name="finish"> Where it ends in seconds </param>
        public Label(float start, float finish)
        {
            // Seconds from the start of the clip, stored exactly as given.
            StartTime = start;
            StopTime = finish;
        }

        /// <summary>
        ///     Where the label begins in seconds
        /// </summary>
        public float StartTime { get; set; }

        /// <summary>
        ///     Where the label ends in seconds
        /// </summary>
        public float StopTime { get; set; }
    }
}
