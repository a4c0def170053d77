/*
 * Shared state for component health: the callback, material definition, damaged and destroyed
 * fractions, and alive and enabled flags, with damage responses left to subclasses. Repaired and
 * CallToDestroy reset or max out this state. SpallingCalc turns a flyer impact into a spall depth
 * through Shock and books it as a partial penetration.
 */
using SeltaVel.Core.Ballistics.Final.Shocks;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.Final.Health
{
    public abstract class ComponentHealth_Abstract : IComponentHealth
    {
        protected IHealthCallback _callback;

        public IBallisticProperties MaterialDefinition { get; private set; }
        public float FractionDamaged { get; set; }
        public float FractionDestroyed { get; set; }
        public float FractionUndamaged => 1f - FractionDamaged;
        public float FractionUndestroyed => 1f - FractionDestroyed;

        public abstract DamageOutcome FullyPenetrated(Length diameter, Length length);

        public abstract DamageOutcome PartiallyPenetrated(Length diameter, Length length);
        public abstract bool KineticHit(Mass mass, Angle angleDegrees, ref float velocity);
        public abstract DamageOutcome KineticShock(ref Energy energy);
        public abstract DamageOutcome ShockWave(float pressure);

        public bool IsAlive { get; protected set; }
        public bool IsEnabled { get; protected set; }

        protected ComponentHealth_Abstract(IHealthCallback b, IBallisticProperties materialDefinition)
        {
            _callback = b;
            IsAlive = true;
            IsEnabled = true;

            // A null definition is not stored, leaving MaterialDefinition null.
            if (materialDefinition != null)
            {
                MaterialDefinition = materialDefinition;
            }
        }

        public void Repaired()
        {
            FractionDamaged = 0;
            FractionDestroyed = 0;
            IsAlive = true;
            IsEnabled = true;
        }
        /// <summary>
        /// Colour factor from 1 (healthy) to 0 in which each fraction counts tenfold, so 5% damaged
        /// with nothing destroyed gives 0.5, and 10% of either gives 0.
        /// </summary>
        public float HealthynessForColorationWithHealthyBeing1 => UnityEngine.Mathf.Clamp01(1f * UnityEngine.Mathf.Clamp01(1 - FractionDamaged * 10.0f) * UnityEngine.Mathf.Clamp01(1 - FractionDestroyed * 10.0f));

        /// <summary>
        /// Maxes out the fractions as well as the flags, so the colour factor reads 0 and the
        /// kinetic thresholds in ComponentHealth drop to zero.
        /// </summary>
        public void CallToDestroy()
        {
            IsAlive = false;
            IsEnabled = false;
            FractionDamaged = 1;
            FractionDestroyed = 1;
        }


        public DamageOutcome SpallingCalc(IBallisticProperties i_flyer, Length length_flyer, Speed u_flyer, Length diameter_flyer, Angle angleDeg)
        {


            // Tensile strength is divided by 1000 to go from MPa to GPa, the unit Shock's
            // pressures use; the speed-of-sound fields are wrapped as m/s.
            Length spallingLength = Shock.FullSolution_SpallingLengthOfPlate_NormalImpact(
                i_flyer.Density,
                new Speed(i_flyer.SpeedOfSoundInMaterial, SpeedUnit.MetresPerSecond),
                new Speed(i_flyer.SpeedOfSoundLongitudinal, SpeedUnit.MetresPerSecond),
                i_flyer.VelocityCoefficient,
                length_flyer,

                // Details of the plate
                MaterialDefinition.Density,
                new Speed(MaterialDefinition.SpeedOfSoundInMaterial, SpeedUnit.MetresPerSecond),
                new Speed(MaterialDefinition.SpeedOfSoundLongitudinal, SpeedUnit.MetresPerSecond),
                MaterialDefinition.VelocityCoefficient,
                new Pressure(MaterialDefinition.UltimateTensileStrength_MPa / 1000f, PressureUnit.GigaPascal),

                // Other details
                u_flyer,
                angleDeg
                );


            // A zero length means the pressure stayed below plate strength. Otherwise the spall is
            // booked as a partial penetration of flyer diameter and spall depth, with the depth
            // attached to the outcome.
            if (spallingLength.Meters > 0)
            {
                DamageOutcome d= PartiallyPenetrated(diameter_flyer, spallingLength);
                d.SpallLength = spallingLength;
                return d;
            }

            return new DamageOutcome();
        }
    }
}
