/*
 * Where a new stack item goes: on the end or next in the queue.
 */
namespace SeltaVel.Core.Recursion
{
    public enum StackInsertRules
    {
        OnTheEnd,
        NextInQueue
    }
}
