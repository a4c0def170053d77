/*
 * Distinguishes the released state from locked and not-locked states.
 */
namespace SeltaVel.Core.Constants
{
    public enum ReleaseState
    {
        Released,
        Locked,
        NotLocked
    }
}
