/*
 * Base for damagers: keeps the world-space hit point fixed at construction and leaves each
 * subclass to produce a DamageOutcome by calling into the target's IComponentHealth.
 */
using UnityEngine;
using SeltaVel.Core.Ballistics.Final.Health;
using SeltaVel.Core.Ballistics.Final.Piercing;

namespace SeltaVel.Core.Ballistics.Final.Damagers
{
    public abstract class DamagerAbstract : IDamager
    {
        public bool IsLaser { get; protected set; }
        public Vector3 HitPoint { get; private set; }

        public DamagerAbstract(Vector3 globalPoint)
        {
            HitPoint = globalPoint;
        }

        public void AddExplosiveForceToRigidbody(Rigidbody r)
        {

        }

        /// <summary>
        /// Damagers count as harmful unless a subclass overrides this, as ImpactDamager does.
        /// </summary>
        public virtual bool IsHarmless()
        {
            return false;
        }
        
        public abstract DamageOutcome CalculateDamage(IPiercingDepthCalc materialPierceCalc, IComponentHealth health, Vector3 position);
    }
}
