using System.Collections.Generic;
using SeltaVel.Core.CSharp;

namespace SeltaVel.Core.LearningFrameworks
{
    /// <summary>
    ///     A basic labels file parser that will keep a map from tags to a (random) matching label, as well as tags to index.
    /// </summary>
    public abstract class AbstractLabelsFile : ILabelsFile
    {
        /// <summary>
        ///     A map from name to matching labels
        /// </summary>
        private readonly Dictionary<string, List<ILabel>> _labelDictionary = new Dictionary<string, List<ILabel>>();

        /// <summary>
        ///     A list of all label names. maps them to index.
        /// </summary>
        private readonly List<string> _labelNames = new List<string>();

        /// <summary>
        ///     Gets a random label matching a tag.
        /// </summary>
        /// <param name="labelTag"> The name of the label you are interested in </param>
        /// <param name="label"> Information about how to play an interesting section of the audio clip </param>
        /// <returns> True if the label was found, else false </returns>
        public bool GetLabel(string labelTag, out ILabel label)
        {
            // Tags are stored lower-cased, so lookups ignore case.
            if (_labelDictionary.TryGetValue(labelTag.ToLowerInvariant(), out List<ILabel> labels))
            {
                // A list is only created in AddLabel just before a label is added to it, so it is
                // never empty here.
                label = labels.RandomItem();
                return true;
            }

            label = null;
            return false;
        }

        /// <summary>
        ///     Gets a label from an index
        /// </summary>
        /// <param name="index"> The index you are interested in </param>
        /// <param name="labelName"> The name of that label</param>
        /// <returns> False if the index is out of range, True if it's in range </returns>
        public bool GetLabelName(int index, out string labelName)
        {
            if (index >= 0 && index < _labelNames.Count)
            {
                labelName = _labelNames[index];
                return true;
            }

            labelName = "";
            return false;
        }

        /// <summary>
        ///     Adds a label.
        /// </summary>
        /// <param name="labelTag"> The descriptor </param>
        /// <param name="label"> The details </param>
        public void AddLabel(string labelTag, ILabel label)
        {
            // Lower-cased here so that GetLabel can match any casing.
            labelTag = labelTag.ToLowerInvariant();

            // Get or add the matching list
            if (!_labelDictionary.TryGetValue(labelTag, out List<ILabel> matchingLabels))
            {
                matchingLabels = new List<ILabel>();
                _labelDictionary.Add(labelTag, matchingLabels);
            }

            // _labelNames also gets one entry per label, so a tag added twice appears at two
            // indices. Indices number labels, not distinct tags.
            matchingLabels.Add(label);

            // add to names
            _labelNames.Add(labelTag);
        }
    }
}
