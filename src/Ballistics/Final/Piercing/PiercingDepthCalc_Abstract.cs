/*
 * Base for material penetration-depth formulas, offering a cos³ angle factor that subclasses may
 * apply.
 */
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.Final.Piercing
{
    public abstract class PiercingDepthCalc_Abstract : IPiercingDepthCalc
    {
        public abstract Length GetPenetratableDepth(Mass mass, Speed velocity, Length diameter, Density density, Angle angleOfIncidenceDegrees);
        public abstract float VelocityDependence { get; }
        public abstract Density Density { get; }

        public double AngleDependance(Angle angleDegrees)
        {
            // At 60° this gives 0.5³ = 0.125 of the normal depth.
            double a = angleDegrees.Cos;
            return a * a * a;
        }
    }
}
