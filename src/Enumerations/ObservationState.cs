/*
 * Unknown, or whether something is in the background or the foreground.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum ObservationState
    {
        Unknown,
        Background,
        Foreground,
    }
}
