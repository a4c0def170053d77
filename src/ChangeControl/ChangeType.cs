/*
 * Classifies a change entry as an add, change, fix, or remove.
 */
namespace SeltaVel.Core.ChangeControl
{
    public enum ChangeType
    {
        Add,
        Change,
        Fix,
        Remove
    }
}
