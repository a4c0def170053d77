/*
 * Penetration depth into oak from a logarithmic speed law scaled by diameter, density ratio and
 * the cos³ angle factor.
 */
using System;
using SeltaVel.Core.Units;


namespace SeltaVel.Core.Ballistics.Final.Piercing
{
    public class PiercingDepthCalc_Oak : PiercingDepthCalc_Abstract
    {
        public override Length GetPenetratableDepth(Mass mass, Speed velocity, Length diameter, Density density, Angle angleOfIncidenceDegrees)
        {
            double a = density / new Density(1000, DensityUnit.KgPerMeterCubed);

            // At 316 m/s, v²/100000 ≈ 1 and log10(2) ≈ 0.301, so 10 mm at density ratio 1 gives
            // about 6.9 mm before the angle factor.
            Length i = 2.306f * diameter * a * Math.Log10(1 + velocity.MetresPerSecond * velocity.MetresPerSecond / 100000.0);

            return i * AngleDependance(angleOfIncidenceDegrees);
        }

        public override float VelocityDependence => 2;

        public override Density Density => new Density(750, DensityUnit.KgPerMeterCubed);
    }
}
