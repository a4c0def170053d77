/*
 * Computes how deep a projectile of given mass, speed, diameter, density and incidence angle can
 * penetrate.
 */
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.Final.Piercing
{
    public interface IPiercingDepthCalc
    {
        Length GetPenetratableDepth( Mass mass, Speed velocity, Length diameter, Density density,
            Angle angleOfIncidenceDegrees );

        float VelocityDependence { get; }

        Density Density { get; }
    }
}
