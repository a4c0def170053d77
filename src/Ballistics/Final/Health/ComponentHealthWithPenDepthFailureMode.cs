/*
 * Adds a second failure mode to ComponentHealth, run after the base penetration bookkeeping. Any
 * penetration deeper than a critical depth adds its widened hole cross-section to a running area.
 * Once that area exceeds a critical area the part is disabled, and the base outcome is kept.
 */
using SeltaVel.Core.Ballistics.Final.Piercing;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.Final.Health
{
    public class ComponentHealthWithPenDepthFailureMode : ComponentHealth
    {
        /// <summary>
        /// The 1 m and 1 m² defaults are overwritten by the constructor.
        /// </summary>
        public Length _critDepth = new Length(1.0);
        public Area _critArea = new Area(1.0, AreaUnit.MetersSquared);
        public Area DamageCriticalAreaBuildUp = new Area(0, AreaUnit.MetersSquared);

        public ComponentHealthWithPenDepthFailureMode(IHealthCallback b, IBallisticProperties materialDefinition, Length critDepth, Area critArea) :
            base(b, materialDefinition)
        {
            _critDepth = critDepth;
            _critArea = critArea;
        }

        public override DamageOutcome FullyPenetrated(Length diameter, Length length)
        {
            DamageOutcome o = base.FullyPenetrated(diameter, length);

            // Strictly deeper only: a penetration exactly at the critical depth adds no area.
            if (length > _critDepth)
            {
                Length messedDiameter = diameter * BallisticConstants.Final.DamageAndDestructionDiameterModifier;
                DamageCriticalAreaBuildUp += Area.CircleDiameter(messedDiameter);
                if (DamageCriticalAreaBuildUp > _critArea)
                {
                    // Only IsEnabled is cleared; Repaired restores it but leaves the accumulated
                    // area, so the next deep hit disables the part again.
                    IsEnabled = false;
                    o.Disabled = true;
                }
            }

            return o;
        }


        public override DamageOutcome PartiallyPenetrated(Length diameter, Length length)
        {
            DamageOutcome o = base.PartiallyPenetrated(diameter, length);

            if (length > _critDepth)
            {
                Length messedDiameter = diameter * BallisticConstants.Final.DamageAndDestructionDiameterModifier;
                DamageCriticalAreaBuildUp += Area.CircleDiameter(messedDiameter);
                if (DamageCriticalAreaBuildUp > _critArea)
                {
                    IsEnabled = false;
                    o.Disabled = true;
                }
            }

            return o;
        }
    }
}
