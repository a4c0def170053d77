/*
 * Concrete health model where pressure above tensile strength destroys a part outright.
 * Penetrations add widened-hole volume to running fractions of the material volume reported by the
 * callback. Kinetic hits are measured against an energy threshold that shrinks as those fractions
 * grow, so each hit weakens the part for the next.
 */
using SeltaVel.Core.Ballistics.Final.Piercing;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.Final.Health
{
    public class ComponentHealth : ComponentHealth_Abstract

    {
        public ComponentHealth(IHealthCallback b, IBallisticProperties materialDefinition) :base(b, materialDefinition) { }

        public override DamageOutcome ShockWave(float pressure)
        {
            // Compared against the MPa strength as given; equal or lower pressure leaves the part
            // untouched.
            if (MaterialDefinition.UltimateTensileStrength_MPa < pressure)
            {
                return new DamageOutcome() { Destroyed = true };
            }

            
            return new DamageOutcome();
            
        }

        public override DamageOutcome FullyPenetrated(Length diameter, Length length)
        {
            Length holeDiameter = diameter * BallisticConstants.Final.DamageAndDestructionDiameterModifier;

            // The hole is a cylinder of the widened diameter over the penetrated length; its share
            // of the material volume is added and capped at 1.
            Volume vol = Volume.Cylinder(holeDiameter, length);
            FractionDestroyed += (float)(vol / _callback.GetMaterialVolume());
            FractionDestroyed = UnityEngine.Mathf.Clamp01(FractionDestroyed);

            // Over 10% counts as destroyed, e.g. a 0.01 m³ part once its holes total more than
            // 0.001 m³; every later hit then reports destruction again because the fraction
            // persists.
            if (FractionDestroyed > 0.1f)
            {
                return new DamageOutcome() { Destroyed = true };
            }

            return new DamageOutcome();
        }


        public override DamageOutcome PartiallyPenetrated(Length diameter, Length length)
        {

            
            Length holeDiameter = diameter * BallisticConstants.Final.DamageAndDestructionDiameterModifier;

            Volume vol = Volume.Cylinder(holeDiameter, length);
            FractionDamaged += (float)(vol / _callback.GetMaterialVolume());
            FractionDamaged = UnityEngine.Mathf.Clamp01(FractionDamaged);

            if (FractionDamaged > 0.1f)
            {
                return new DamageOutcome() { Destroyed = true };
            }

            return new DamageOutcome();
        }

        public Energy KineticEnergyRequiredToDestroy
        {
            get
            {
                return MaterialDefinition.KineticEnergyPerMetreCubedToDestroy * _callback.GetMaterialVolume();
            }
        }

        public override bool KineticHit(Mass mass, Angle angleDegrees, ref float velocity)
        {
            // Only the cosine share of the kinetic energy counts, so a 60° hit carries half.
            Energy energy = Energy.Kinetic(new Speed(velocity, SpeedUnit.MetresPerSecond), mass) * angleDegrees.Cos;
            // The threshold shrinks as the part is damaged or destroyed, and the energy removed on
            // success is that reduced threshold.
            Energy energy2Destroy = KineticEnergyRequiredToDestroy * (1f - FractionDamaged) * (1f - FractionDestroyed);
            if (energy > energy2Destroy)
            {
                energy -= energy2Destroy;
                // Residual speed comes from E = ½mv²: 1000 J left on 0.02 kg gives √(1000/0.01) ≈
                // 316 m/s. Velocity is untouched when the hit fails.
                velocity = (float)System.Math.Sqrt(energy.Joules / (0.5 * mass.Kg));
                return true;
            }
            return false;
        }

        public override DamageOutcome KineticShock(ref Energy energy)
        {
            Energy energy2Destroy = KineticEnergyRequiredToDestroy * (1f - FractionDamaged) * (1f - FractionDestroyed);
            if (energy > energy2Destroy) 
            {
                // Both branches subtract the full undamaged threshold rather than the reduced one
                // used in the test, so the caller's energy can go negative.
                energy -= KineticEnergyRequiredToDestroy;
                return new DamageOutcome() { Destroyed = true };
            }
            else
            {
                energy -= KineticEnergyRequiredToDestroy;
                return new DamageOutcome();
            }
            
        }
    }
}
