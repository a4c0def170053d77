/*
 * Angular rate units: radians or degrees per second, rpm and rps.
 */
namespace SeltaVel.Core.Units
{
    public enum AngularRateUnit
    {
        RadPerSecond,
        DegPerSecond,
        Rpm,
        Rps
    }
}
