/*
 * Force units, which include the Unity simulation force and horsepower.
 */
namespace SeltaVel.Core.Units
{
    public enum ForceUnit
    {
        N,
        KgMetersPerSecondSquared,
        UnitySimulationForce,
        HorsePower
    }
}
