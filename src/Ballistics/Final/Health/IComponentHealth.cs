/*
 * Describes a component's health as damaged and destroyed fractions, with matching undamaged and
 * undestroyed views. It accepts full or partial penetration, kinetic hits, kinetic shock, blast
 * pressure and spalling, and most of these return a DamageOutcome. It also supports repair,
 * destruction and enable/alive checks.
 */
using SeltaVel.Core.Ballistics.Final.Health;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.Final.Health
{
    public interface IComponentHealth
    {
        DamageOutcome FullyPenetrated( Length diameter, Length length );

        DamageOutcome PartiallyPenetrated( Length diameter, Length length );

        /// <summary>
        /// The velocity here, and kineticEnergy in KineticShock, are passed by ref, so
        /// implementations can change the caller's value, for example to leave residual speed or
        /// energy.
        /// </summary>
        bool KineticHit( Mass mass, Angle angleDegrees, ref float velocity );

        DamageOutcome KineticShock( ref Energy kineticEnergy );

        DamageOutcome ShockWave( float pressure );

        float FractionDamaged { get; set; }

        float FractionDestroyed { get; set; }

        void Repaired();

        float HealthynessForColorationWithHealthyBeing1 { get; }

        bool IsAlive { get; }

        bool IsEnabled { get; }

        void CallToDestroy();

        DamageOutcome SpallingCalc( IBallisticProperties i_flyer, Length length_flyer, Speed u_flyer, Length diameter_flyer, Angle angleDeg );

        float FractionUndamaged { get; }

        float FractionUndestroyed { get; }

        IBallisticProperties MaterialDefinition { get; }
    }
}
