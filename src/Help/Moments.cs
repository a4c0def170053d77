using SeltaVel.Core.Units;

namespace SeltaVel.Core.Help
{
    public static class Moments
    {
        /// <summary>
        /// Moment of Inertia equation of a cylinder spinning about its axis.
        /// </summary>
        /// <param name="mass">Mass of the cylinder in kg</param>
        /// <param name="radiusOfCylinder">Radius of the cylinder</param>
        /// <returns></returns>
        public static MomentOfInertia MomentOfInertia_CylinderOnAxis(Mass mass, Length radiusOfCylinder)
        {
            // I = ½mr²; for example 2 kg and 0.5 m give 0.25 kg·m².
            return 0.5 * mass * (radiusOfCylinder * radiusOfCylinder);
        }

        public static MomentOfInertia MomentOfInertia_PointDistantFromAxis(Mass mass, Length distanceFromAxis)
        {
            // Point mass: I = mr²; for example 2 kg at 0.5 m gives 0.5 kg·m².
            return mass * (distanceFromAxis * distanceFromAxis);
        }
    }
}
