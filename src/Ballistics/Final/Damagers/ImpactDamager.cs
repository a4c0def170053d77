/*
 * Impact damage that passes its kinetic energy by reference to the health's KineticShock, so each
 * hit drains the stored energy and later calls see only what remains.
 */
using UnityEngine;
using SeltaVel.Core.Ballistics.Final.Health;
using SeltaVel.Core.Ballistics.Final.Piercing;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.Final.Damagers
{
    public class ImpactDamager : DamagerAbstract
    {
        private Energy _kineticEnergy;

        public ImpactDamager(Vector3 globalPoint, Energy kineticEnergy) : base(globalPoint)
        {
            _kineticEnergy = kineticEnergy;
        }

        public override DamageOutcome CalculateDamage(IPiercingDepthCalc materialPierceCalc, IComponentHealth health, Vector3 position)
        {
            return health.KineticShock(ref _kineticEnergy);
        }
        /// <summary>
        /// Under 10 J counts as harmless, which a KineticShock drain can bring about.
        /// </summary>
        public override bool IsHarmless()
        {
            return _kineticEnergy.Joules < 10;
        }
    }
}
