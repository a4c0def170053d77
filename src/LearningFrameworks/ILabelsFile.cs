/*
 * Looks up labels by tag and label names by index; each lookup returns a bool for success.
 */
namespace SeltaVel.Core.LearningFrameworks
{
    public interface ILabelsFile
    {
        bool GetLabel(string labelTag, out ILabel label);

        bool GetLabelName(int index, out string labelName);
    }
}
