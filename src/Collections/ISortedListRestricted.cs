/*
 * Lets a sorted list be told that something has been updated.
 */
namespace SeltaVel.Core.Collections
{
    public interface ISortedListRestricted
    {
        void Updated();
    }
}
