/*
 * Units of acceleration; meters per second squared is the only member.
 */
namespace SeltaVel.Core.Units
{
    public enum AccelerationUnit
    {
        MetersPerSecondSquared
    }
}
