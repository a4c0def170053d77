/*
 * Angular acceleration in degrees or radians per second squared.
 */
namespace SeltaVel.Core.Units
{
    public enum AngularAccelerationUnit
    {
        DegPerSecondPerSecond,
        RadPerSecondPerSecond
    }
}
