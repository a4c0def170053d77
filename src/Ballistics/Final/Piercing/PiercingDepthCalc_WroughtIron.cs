/*
 * Penetration depth into wrought iron from an imperial-unit power law: pounds over inches cubed
 * times feet per second squared, raised to 0.7695, times a weak diameter term, returned in inches.
 */
using System;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.Final.Piercing
{
    public class PiercingDepthCalc_WroughtIron : PiercingDepthCalc_Abstract
    {
        public override Length GetPenetratableDepth(Mass mass, Speed velocity, Length diameter, Density density, Angle angleOfIncidenceDegrees)
        {
            double sa = (mass.Pounds / (Math.Pow(diameter.Inches, 3.0))) * (Math.Pow(velocity.FeetPerSecond, 2));
            double inche = 0.00002778f * (Math.Pow(diameter.Inches, 0.1542f)) * Math.Pow(sa, 0.7695f);
            return new Length(inche, LengthUnit.Inch);
        }

        /// <summary>
        /// Equals twice the 0.7695 exponent, as depth goes with v^1.539.
        /// </summary>
        public override float VelocityDependence => (1.539f);

        public override Density Density => new Density(7500, DensityUnit.KgPerMeterCubed);
    }
}
