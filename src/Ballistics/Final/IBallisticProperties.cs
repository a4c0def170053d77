/*
 * Describes a material's ballistic constants: density, tensile strength, two sound speeds, a
 * velocity coefficient, toughness per area, energy per volume to destroy, and its name.
 */
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.Final
{
    public interface IBallisticProperties
    {
        Density Density { get; }

        float UltimateTensileStrength_MPa { get; }

        float SpeedOfSoundInMaterial { get; }

        float SpeedOfSoundLongitudinal { get; }

        float VelocityCoefficient { get; }

        float Toughness_PerArea { get; }

        EnergyPerVolume KineticEnergyPerMetreCubedToDestroy { get; }

        string MaterialName { get; }
    }
}
