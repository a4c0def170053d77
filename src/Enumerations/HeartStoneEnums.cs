/*
 * Heart stone placement on or off, and requirement None or Standard.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum HeartStonePlacement
    {
        On,
        Off
    }

    public enum HeartStoneRequirement
    {
        None,
        Standard
    }
}
