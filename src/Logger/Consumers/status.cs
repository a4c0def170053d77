/*
 * Four log consumer states, with Idle as the zero default and Error last.
 */
namespace SeltaVel.Core.Logger.Consumers
{
    public enum status
    {
        Idle,
        Entry,
        Stack,
        Error,
    }
}
