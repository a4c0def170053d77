/*
 * Supplies gravitational acceleration as a function of altitude.
 */
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.External
{
    public interface IGravity
    {
        Acceleration GetGravityForAltitude( float alt );
    }
}
