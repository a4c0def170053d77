using System.Globalization;

namespace SeltaVel.Core.LearningFrameworks
{
    /// <summary>
    ///     Parses an audacity labels file
    /// </summary>
    public class AudacityLabelsFile : AbstractLabelsFile
    {
        /// <summary>
        ///     Initialise from a .txt file that describes labels. Format:
        ///     Check the entries for incorrect tabs
        ///     Start StopTime labelTag
        ///     RealNumberStart \t RealNumberEnd \t Text
        ///     RealNumberStart \t RealNumberEnd \t Text
        ///     RealNumberStart \t RealNumberEnd \t Text
        ///     RealNumberStart \t RealNumberEnd \t Text
        ///     etc
        /// </summary>
        /// <param name="fileText"> The .txt file that describes labels, in memory </param>
        public AudacityLabelsFile(string fileText)
        {
            // lines split
            string[] lines = fileText.Split('\n');

            // extract labels
            foreach (string item in lines)
            {
                // Strips '\r', so files with Windows line endings parse the same.
                string line = item.Replace("\r", "");

                // A line must be exactly start, end and tag separated by tabs. Other lines,
                // including blank ones, are skipped.
                string[] stuff = line.Split('\t');

                if (CreateLabel(stuff, out string labelTag, out ILabel label))
                {
                    AddLabel(labelTag, label);
                }
            }
        }

        /// <summary>
        ///     Creates a label
        /// </summary>
        /// <param name="stuff"> A new-lined separated item of audacity .txt label file </param>
        /// <param name="tag"> The name for this label </param>
        /// <param name="label"> The label </param>
        /// <returns> If return true, then it worked </returns>
        private bool CreateLabel(string[] stuff, out string tag, out ILabel label)
        {
            label = null;
            tag = null;

            if (stuff.Length == 3)
            {
                // Invariant culture, so "1.5" parses the same on any machine. Both numbers must
                // parse, or the line is dropped.
                if (float.TryParse(stuff[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float start) && float.TryParse(stuff[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float finish))
                {
                    // The tag is kept as written here. AddLabel lower-cases it.
                    tag = stuff[2];
                    label = new Label(start, finish);
                    return true;
                }
            }

            return false;
        }
    }
}
