/*
 * Decides what a kinetic projectile does to one component and fills the Outcome properties. It
 * gets a penetrable depth from the piercing calculator or the override, then increases it for
 * damage already done. With probability FractionDestroyed the hit passes untouched. Otherwise it
 * checks for a ricochet, then for perforation, then treats the shot as stuck. The health object
 * supplies the returned DamageOutcome for the two penetration cases.
 */
using System;
using SeltaVel.Core.Ballistics.Final.Health;
using SeltaVel.Core.Ballistics.Final.Piercing;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Units;
using UnityEngine;

namespace SeltaVel.Core.Ballistics.Final.Damagers
{
    public class KineticDamager : DamagerAbstract
    {
        public Length PenetrationLength { get; set; }
        public Angle AngleOfIncidenceDegrees { get; set; }
        public Speed Outcome_Velocity { get; private set; }
        public bool Outcome_Plugged { get; private set; }
        public bool Outcome_Smashed { get; private set; }
        public bool Outcome_NoDent { get; private set; }

        /// <summary>
        /// Outcome values are set during CalculateDamage. The boolean outcome flags are only ever
        /// set to true in the code here, so an instance used again keeps earlier true values.
        /// </summary>
        public PenOutcome Outcome_PenOutcome { get; set; }

        public Length Outcome_PenetrableDepth { get; set; }

        Mass _mass;
        Speed _velocity;
        Length _diameter;
        Length _length;

        /// <summary>
        /// A negative default means no override. Only a positive value replaces the calculated
        /// penetrable depth.
        /// </summary>
        public Length PenetrationDepthOverrideDistance = new Length (-1);

        public IBallisticProperties ProjectileMaterial { get; set; }
        public bool AllowRicochet { get; set; }



        /*length is positive*/
        public KineticDamager(
            Vector3 globalPoint,
            Mass mass,
            Speed velocity,
            Length diameter,
            Length length,
            IBallisticProperties projectileMaterial)
            : base(globalPoint)
        {
            _mass = mass;
            _velocity = velocity;
            _diameter = diameter;
            _length = length;

            // PenetrationLength is the material depth to cross, compared against the penetrable
            // depth. It also serves as the plate thickness in the ricochet and exit speed
            // calculations.
            PenetrationLength = new Length(1);
            AngleOfIncidenceDegrees = Angle.Zero;
            ProjectileMaterial = projectileMaterial;
        }


        /*angle only has an effect if allowRicochet is true*/
        public override DamageOutcome CalculateDamage(IPiercingDepthCalc materialPierceCalc, IComponentHealth health, Vector3 position)
        {
            if (!PenetrationDepthOverrideDistance.IsPositive)
            {
                // The incidence angle reaches the depth calculation only when ricochets are
                // allowed; otherwise the hit is treated as head-on.
                if (AllowRicochet)
                {
                    Outcome_PenetrableDepth = materialPierceCalc.GetPenetratableDepth(_mass, _velocity, _diameter,
                        ProjectileMaterial.Density, AngleOfIncidenceDegrees);
                }
                else
                {
                    Outcome_PenetrableDepth = materialPierceCalc.GetPenetratableDepth(_mass, _velocity, _diameter,
                        ProjectileMaterial.Density, Angle.Zero);
                }
            }
            else
            {
                Outcome_PenetrableDepth = PenetrationDepthOverrideDistance;
            }

            // Prior damage increases the penetrable depth. For example, 40 mm with FractionDamaged
            // 0.5 becomes 60 mm, and a fully damaged part doubles it.
            Outcome_PenetrableDepth = (1.0f + health.FractionDamaged)*Outcome_PenetrableDepth;
            Speed velocityOut = _velocity;
            DamageOutcome damageOutcome = new DamageOutcome();

            // In this branch the projectile keeps its speed, the default DamageOutcome is
            // returned, and Outcome_PenOutcome keeps its previous value.
            if ((float) Aux.Rnd.NextDouble() < health.FractionDestroyed)
            {
            }
            else if (AllowRicochet &&
                     AssessRicochet(ProjectileMaterial.Density, materialPierceCalc.Density, _velocity, 2000000000.0f,
                         _length, _diameter, AngleOfIncidenceDegrees, PenetrationLength))
            {
                /*RICOCHET!*/
                Outcome_PenOutcome = PenOutcome.Ricochet;
                // After a ricochet the speed keeps only its cosine share; at 60° that is half.
                velocityOut = _velocity*(float) AngleOfIncidenceDegrees.Cos;
            }
            else if (Outcome_PenetrableDepth >= PenetrationLength)
            {
                Outcome_PenOutcome = PenOutcome.Perforated;

                velocityOut = VelocityOutCalc(_velocity, PenetrationLength, Outcome_PenetrableDepth,
                    materialPierceCalc.VelocityDependence);
                damageOutcome = health.FullyPenetrated(_diameter, PenetrationLength);
                // A plug is flagged when thickness is at least 0.42 diameters; for example, 10 mm
                // of plate against a 20 mm round gives 0.5.
                if (PenetrationLength/_diameter >= 0.42f)
                {
                    Outcome_Plugged = true;
                }
            }
            else
            {
                /*failure! penetrated, partially but not enough*/
                damageOutcome = health.PartiallyPenetrated(_diameter, Outcome_PenetrableDepth);
                velocityOut = new Speed(0, SpeedUnit.MetresPerSecond);
                Outcome_PenOutcome = PenOutcome.StuckInPlate;

                // Depths under 1 mm are flagged as leaving no dent.
                if (Outcome_PenetrableDepth.Mm < 1)
                {
                    Outcome_NoDent = true;
                }
            }

            Outcome_Velocity = velocityOut;

            if (BallisticConstants.Final.Debug)
            {
                AdvLogger.LogInfo(string.Format(
                    "{9} into {10}. {0} -> {1} m/s. {2}mm diameter,{3}mm length. {4}mm penetratable. {5}mm of material.{6} {7} deg angle.{8}",
                    _velocity.MetresPerSecond.R0(), Outcome_Velocity.MetresPerSecond.R0(), _diameter.Mm.R0(),
                    _length.Mm.R0(), Outcome_PenetrableDepth.Mm.R0(), PenetrationLength.Mm.R0(), (Outcome_Plugged ? " Plugged." : ""), AngleOfIncidenceDegrees.Deg.R0(), Outcome_PenOutcome.ToString().ToUpper(), ProjectileMaterial.MaterialName, health.MaterialDefinition.MaterialName));
            }

            return damageOutcome;
        }




        /// <summary>
        /// Zero or negative thickness leaves the speed unchanged. When the penetrable depth is
        /// positive and at least the thickness, the exit speed is v·(1 - t/p) if velDependence is
        /// 0, or v·((p - t)/p)^(1/k) otherwise. For example, p = 100, t = 75 and k = 2 give
        /// 0.25^0.5, half speed. Any other case returns 0.
        /// </summary>
        public static Speed VelocityOutCalc(Speed velocityIn, Length materialThickness, Length penLengthPossible,
            float velDependence)
        {
            var velocityOut = new Speed(0, SpeedUnit.MetresPerSecond);
            if (!materialThickness.IsPositive)
            {
                velocityOut = velocityIn;
            }
            else if (penLengthPossible.IsPositive && materialThickness <= penLengthPossible)
            {
                if (velDependence == 0)
                {
                    velocityOut = velocityIn*(float) (1.0 - materialThickness/penLengthPossible);
                }
                else
                {
                    velocityOut = velocityIn*
                                  (float)
                                      Math.Pow((penLengthPossible - materialThickness)/penLengthPossible,
                                          1f/velDependence);
                }
            }

            if (velocityOut.KmPerSecond > 10)
            {
                AdvLogger.LogError("Why is velocity so high?", LogOptions._AlertDevInGame);
            }

            return velocityOut;
        }


        /* $\gamma_{2} = \frac{\rho_{1}}{\rho_{2}}*\left(\frac{V-a}{y_{1}}\right)^{2}*\tan^{3}\theta_{1}*\left(\frac{L_{1}^{2}+d^{2}}{L*d}\right)^3*2/3*f^{2}$
          * where:
             - $\rho_{1}$ is density of rod
             - $\rho_{2}$ is density of plate
             - V is impact velocity
             - a is critical velocity
             - y_{1} is the yield strength of the plate
             - L_{1} is the length of the longitudinal rod
             - d is the diameter of the rod
             - \theta_1 is the angle of incidence off normal (obliquity)
             * f $=1+\sqrt{\rho_{1}/\rho_{2}}$ */
        public bool AssessRicochet(Density rho_p, Density rho_t, Speed velocity, float gamma_p, Length length,
            Length diameter, Angle angleOfIncidenceDegrees, Length armourEffectiveThickness)
        {
            // A round at least twice as wide as the plate is thick never ricochets.
            if (diameter >= armourEffectiveThickness*2)
            {
                return false;
            }
            /*use new formulation shown above to test whether to ricochet*/
            double result = 2/3.0*rho_p.KgPerMeterCubed*velocity.MetresPerSecond*velocity.MetresPerSecond/gamma_p;
            result *= (length*length + diameter*diameter)/(length*diameter);
            result *= (1.0 + Math.Sqrt(rho_p/rho_t));
            result = Math.Pow(result, 1f/3);
            result = Math.Atan(result);
            var c = new Angle(result, AngleUnit.Rad);

            // A ricochet happens only when the incidence angle exceeds the critical angle.
            return angleOfIncidenceDegrees > c;
        }
    }
}
