/*
 * NumberOfEntries is 4, the count of the four phases before it.
 */
namespace SeltaVel.Core
{
    public enum TeardownPhase
    {
        Zero,
        One,
        SecondLast,
        Last,
        NumberOfEntries
    }
}
