/*
 * Explosion damage that ignores the pierce calculator and position and forwards its stored
 * pressure to the health's ShockWave.
 */
using UnityEngine;
using SeltaVel.Core.Ballistics.Final.Health;
using SeltaVel.Core.Ballistics.Final.Piercing;

namespace SeltaVel.Core.Ballistics.Final.Damagers
{
    public class ExplosionDamager : DamagerAbstract
    {
        /// <summary>
        /// ComponentHealth compares this value directly with UltimateTensileStrength_MPa.
        /// </summary>
        private float _pressure; 

        public ExplosionDamager(Vector3 point, float pressure) : base(point)
        {
            _pressure = pressure;
        }

        public override DamageOutcome CalculateDamage(IPiercingDepthCalc materialPierceCalc, IComponentHealth health, Vector3 position)
        {
            return health.ShockWave(_pressure);
        }
    }
}
