/*
 * Describes a damage source that computes a damage outcome against a component's health and
 * piercing calculator at a position, pushes rigidbodies, and reports its hit point.
 */
using SeltaVel.Core.Ballistics.Final.Health;
using SeltaVel.Core.Ballistics.Final.Piercing;
using UnityEngine;

namespace SeltaVel.Core.Ballistics.Final.Damagers
{
    public interface IDamager
    {
        DamageOutcome CalculateDamage( IPiercingDepthCalc materialPierceCalc, IComponentHealth health, Vector3 position );

        void AddExplosiveForceToRigidbody( Rigidbody r );

        bool IsHarmless();

        Vector3 HitPoint { get; }
    }
}
