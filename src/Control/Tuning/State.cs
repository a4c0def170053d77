/*
 * Progress of a tuning step: still working, or done.
 */
namespace SeltaVel.Core.Control.Tuning
{
    public enum State
    {
        Working,
        Done
    }
}
