using System;
using SeltaVel.Core.Ballistics.External;
using SeltaVel.Core.Ballistics.External.AimingWithDrag;
using SeltaVel.Core.Ballistics.External.AimingWithoutDrag;
using SeltaVel.Core.Ballistics.Final;
using SeltaVel.Core.Ballistics.Final.Damagers;
using SeltaVel.Core.Ballistics.Final.Health;
using SeltaVel.Core.Ballistics.Final.Piercing;
using SeltaVel.Core.Ballistics.Final.Shocks;
using SeltaVel.Core.Ballistics.Internal;
using SeltaVel.Core.Misc;
using SeltaVel.Core.Units;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Maths
{
    public class BallisticsTests
    {
        private class FlatGravity : IGravity
        {
            private readonly double _g;
            public FlatGravity(double g) { _g = g; }
            public Acceleration GetGravityForAltitude(float alt) => new Acceleration(_g, AccelerationUnit.MetersPerSecondSquared);
        }

        private class Material : IBallisticProperties
        {
            public Density Density { get; set; } = new Density(7850);
            public float UltimateTensileStrength_MPa { get; set; } = 400;
            public float SpeedOfSoundInMaterial { get; set; } = 4570;
            public float SpeedOfSoundLongitudinal { get; set; } = 5900;
            public float VelocityCoefficient { get; set; } = 1.49f;
            public float Toughness_PerArea { get; set; } = 1;
            public EnergyPerVolume KineticEnergyPerMetreCubedToDestroy { get; set; } = new EnergyPerVolume(1000);
            public string MaterialName { get; set; } = "steel";
        }

        private class OneCubicMetre : IHealthCallback
        {
            public Volume GetMaterialVolume() => new Volume(1, VolumeUnit.M3);
        }

        private static float ElevationDeg(Vector3 v) => (float) (Math.Asin(v.y / v.magnitude) * 180 / Math.PI);

        [Fact]
        public void A308WinchesterLoadLeavesAtAPublishedMuzzleVelocity()
        {
            // The parameterless form is a .308 Winchester: 150 gr bullet, 48 gr of powder, 21.7 in
            // barrel. Published loads give about 2600-2900 ft/s (790-885 m/s).
            double v = new MuzzleVelocity().Calculate().MetresPerSecond;
            Assert.InRange(v, 760, 915);

            // The same load given in SI units (chamber 4.16 cm³, powder length 1.42 mm) agrees;
            // then physics: more powder or a longer barrel is faster, a bigger chamber slower.
            Func<float, float, float, double> speed = (powderKg, barrelM, chamberM3) =>
                new MuzzleVelocity(0.00972f, powderKg, barrelM, 0.00142f, chamberM3, 0.007823f).Calculate().MetresPerSecond;
            double si = speed(0.00311f, 0.5522f, 4.162e-6f);
            Assert.Equal(v, si, 1.0);
            Assert.True(speed(0.0034f, 0.5522f, 4.162e-6f) > si);
            Assert.True(speed(0.00311f, 0.66f, 4.162e-6f) > si);
            Assert.True(speed(0.00311f, 0.5522f, 5e-6f) < si);
        }

        [Fact]
        public void AimingWithoutDragFindsBothArcsOfAVacuumShot()
        {
            // v = 100 m/s, g = 10 m/s², target 500 m away on the level: sin 2θ = gR/v² = ½, so
            // θ = 15° (t = 2v sinθ/g = 5.176 s) or 75° (t = 19.319 s).
            var aim = new AimingModule { ProjectileVelocity = 100, TargetPosition = new Vector3(500, 0, 0) };
            Vector3 low = aim.CalculateAimDirection(new FlatGravity(10));
            Assert.Equal(15f, ElevationDeg(low), 2);
            Assert.Equal(5.1764f, aim.FlightTimeSolved, 3);

            Vector3 high = aim.CalculateAimDirection(new FlatGravity(10), false, false);
            Assert.Equal(75f, ElevationDeg(high), 2);
            Assert.Equal(19.3185f, aim.FlightTimeSolved, 2);

            // At the maximum range v²/g = 1000 m both arcs meet at 45°, with t = √2·v/g.
            aim.TargetPosition = new Vector3(1000, 0, 0);
            Vector3 furthest = aim.CalculateAimDirection(new FlatGravity(10));
            Assert.Equal(45f, ElevationDeg(furthest), 0);
            Assert.Equal(14.142f, aim.FlightTimeSolved, 1);
        }

        [Fact]
        public void AimingWithoutDragLeadsAMovingTargetAndGivesUpOutOfRange()
        {
            // No gravity: a target 100 m off moving sideways at 10 m/s meets a 50 m/s round when
            // 100² + (10t)² = (50t)², t = 2.041 s, so the aim is (100, 0, 20.41)/(50t).
            var aim = new AimingModule
            {
                ProjectileVelocity = 50, UseGravity = false,
                TargetPosition = new Vector3(100, 0, 0), TargetVelocity = new Vector3(0, 0, 10)
            };
            Vector3 dir = aim.CalculateAimDirection(new FlatGravity(10));
            Assert.Equal(2.0412f, aim.FlightTimeSolved, 3);
            Assert.Equal(0.9798f, dir.x, 3);
            Assert.Equal(0.2f, dir.z, 3);

            // Beyond v²/g there is no real flight time and the direction is zero.
            var tooFar = new AimingModule { ProjectileVelocity = 100, TargetPosition = new Vector3(1200, 0, 0) };
            Assert.Equal(Vector3.zero, tooFar.CalculateAimDirection(new FlatGravity(10)));
        }

        [Fact]
        public void AimingWithDragMatchesTheVacuumShotWhenDragIsZeroAndAimsHigherWithDrag()
        {
            // Aim2DProjectile uses g = 9.81. At R = v²/2g = 509.68 m for 100 m/s the low shot is
            // 15°, landing after 2v sin15°/g = 5.277 s.
            var target = new Vector3(509.684f, 0, 0);
            var noDrag = new Aim2DProjectile(Vector3.zero, target, new Speed(100), new DecelerationConstantCd(new Mass(1), new Length(0.1), 0));
            Assert.Equal(AimOutcome.Successful, noDrag.Calculate(out Vector3 dir));
            Assert.InRange(ElevationDeg(dir), 14.7f, 15.3f);
            Assert.Equal(5.277f, noDrag.FlightTime, 1);
            Assert.Equal(100f, dir.magnitude, 2);

            // Drag takes speed away, so the same target needs a steeper, longer shot.
            var dragged = new Aim2DProjectile(Vector3.zero, target, new Speed(100), new DecelerationDueToDragSphere(new Mass(1), new Length(0.1)));
            Assert.Equal(AimOutcome.Successful, dragged.Calculate(out Vector3 dragDir));
            Assert.True(ElevationDeg(dragDir) > 15.5f);
            Assert.True(dragged.FlightTime > noDrag.FlightTime);
        }

        [Fact]
        public void DragModelsFollowTheDragEquation()
        {
            // Δv = ρAv²Cd/(2m)·dt = 1.205 · π(0.1)²/4 · 100² · 0.5 / 2 · 0.01 = 0.2366 m/s, against v.
            var constant = new DecelerationConstantCd(new Mass(1), new Length(0.1), 0.5f);
            Vector3 dv = constant.GetVelocityChange(new Vector3(100, 0, 0), 0.01f);
            Assert.Equal(0.2366f, dv.x, 4);
            Assert.Equal(0.2366, constant.GetVelocityChange(new Speed(100), 0.01f).MetresPerSecond, 4);

            // A sphere is near Cd 0.45 when small and slow, and 1 when well supersonic.
            var sphere = new SphereDragCoefficient();
            Assert.InRange(sphere.CalcDragCoefficient(20, 0.01f), 0.38f, 0.52f);
            Assert.Equal(1f, sphere.CalcDragCoefficient(2000, 0.1f), 3);

            // A shell's form factor scales its drag: form factor 2 loses twice the speed of 1.
            var one = new DecelerationDueToDragShell(new Mass(10), new Length(0.1), 1).GetVelocityChange(new Speed(300), 0.01f).MetresPerSecond;
            var two = new DecelerationDueToDragShell(new Mass(10), new Length(0.1), 2).GetVelocityChange(new Speed(300), 0.01f).MetresPerSecond;
            Assert.Equal(2 * one, two, 6);

            // Drag bigger than the speed itself is capped so the round never reverses.
            var huge = new DecelerationConstantCd(new Mass(0.001), new Length(1), 100);
            Assert.Equal(95f, huge.GetVelocityChange(new Vector3(100, 0, 0), 1).x, 3);
        }

        [Fact]
        public void KineticHitsPerforateThinPlatesAndStickInThickOnes()
        {
            // De Marre for wrought iron (lb, in, ft/s): 10 kg at 500 m/s, 100 mm across, can
            // pierce 0.00002778·D^0.1542·(M·V²/D³)^0.7695 in = 35.31 mm.
            var iron = new PiercingDepthCalc_WroughtIron();
            Assert.Equal(35.31, iron.GetPenetratableDepth(new Mass(10), new Speed(500), new Length(0.1), new Density(7850), Angle.Zero).Mm, 0);

            var health = new ComponentHealth(new OneCubicMetre(), new Material());
            var thin = new KineticDamager(Vector3.zero, new Mass(10), new Speed(500), new Length(0.1), new Length(0.3), new Material())
            {
                PenetrationLength = new Length(0.020)
            };
            thin.CalculateDamage(iron, health, Vector3.zero);
            Assert.Equal(PenOutcome.Perforated, thin.Outcome_PenOutcome);
            // Exit speed 500·((35.31 - 20)/35.31)^(1/1.539) = 290.5 m/s.
            Assert.Equal(290.5, thin.Outcome_Velocity.MetresPerSecond, 0);
            // The hole, twice the calibre across and 20 mm long, is π·0.2²/4·0.02 = 6.28e-4 of a cubic metre.
            Assert.Equal(6.283e-4f, health.FractionDestroyed, 6);

            var thick = new KineticDamager(Vector3.zero, new Mass(10), new Speed(500), new Length(0.1), new Length(0.3), new Material())
            {
                PenetrationLength = new Length(0.050)
            };
            thick.CalculateDamage(iron, new ComponentHealth(new OneCubicMetre(), new Material()), Vector3.zero);
            Assert.Equal(PenOutcome.StuckInPlate, thick.Outcome_PenOutcome);
            Assert.Equal(0.0, thick.Outcome_Velocity.MetresPerSecond);

            // A positive override depth replaces the material's: 60 mm lets it through 50 mm.
            var overridden = new KineticDamager(Vector3.zero, new Mass(10), new Speed(500), new Length(0.1), new Length(0.3), new Material())
            {
                PenetrationLength = new Length(0.050), PenetrationDepthOverrideDistance = new Length(0.060)
            };
            overridden.CalculateDamage(iron, new ComponentHealth(new OneCubicMetre(), new Material()), Vector3.zero);
            Assert.Equal(PenOutcome.Perforated, overridden.Outcome_PenOutcome);
        }

        [Fact]
        public void ExitSpeedFollowsTheRemainingDepth()
        {
            // Linear loss with no velocity dependence: 20 mm of a possible 80 mm leaves ¾ of the speed.
            Assert.Equal(750, KineticDamager.VelocityOutCalc(new Speed(1000), new Length(0.02), new Length(0.08), 0).MetresPerSecond, 3);
            // Dependence 2: √(60/80) of the speed.
            Assert.Equal(1000 * Math.Sqrt(0.75), KineticDamager.VelocityOutCalc(new Speed(1000), new Length(0.02), new Length(0.08), 2).MetresPerSecond, 3);
            // No plate, no loss; a plate beyond reach stops the round.
            Assert.Equal(1000, KineticDamager.VelocityOutCalc(new Speed(1000), new Length(0), new Length(0.08), 2).MetresPerSecond, 6);
            Assert.Equal(0, KineticDamager.VelocityOutCalc(new Speed(1000), new Length(0.1), new Length(0.08), 2).MetresPerSecond, 6);
        }

        [Fact]
        public void ImpactAndExplosionDamagersSpendEnergyAndPressure()
        {
            // Destroying 1 m³ at 1000 J/m³ takes 1000 J: a 1500 J impact destroys it and keeps 500 J.
            var health = new ComponentHealth(new OneCubicMetre(), new Material());
            var impact = new ImpactDamager(Vector3.zero, new Energy(1500));
            Assert.True(impact.CalculateDamage(null, health, Vector3.zero).Destroyed);
            Assert.True(new ImpactDamager(Vector3.zero, new Energy(5)).IsHarmless());
            Assert.False(new ImpactDamager(Vector3.zero, new Energy(900)).CalculateDamage(null, health, Vector3.zero).Destroyed);

            // 400 MPa steel: a 500 MPa blast breaks it, a 300 MPa one does not.
            Assert.True(health.ShockWave(500).Destroyed);
            Assert.True(health.ShockWave(300).Fine);
        }

        [Fact]
        public void SphereDragBlastsAndRepeatedAimsGiveTheirOwnResults()
        {
            // Above Re 2e6 the sphere's Re term is the flat 0.15: 100 m/s is Mach 100/340.2 =
            // 0.294, so that is 0.0201 + 1.0445·0.15 = 0.1768 whatever the diameter.
            var sphere = new SphereDragCoefficient();
            Assert.Equal(0.1768f, sphere.CalcDragCoefficient(100, 1), 3);
            Assert.Equal(0.1768f, sphere.CalcDragCoefficient(100, 2), 3);

            // The explosion damager reports what the 400 MPa steel's ShockWave gives.
            var health = new ComponentHealth(new OneCubicMetre(), new Material());
            Assert.False(new ExplosionDamager(Vector3.zero, 300).CalculateDamage(null, health, Vector3.zero).Destroyed);
            Assert.True(new ExplosionDamager(Vector3.zero, 500).CalculateDamage(null, health, Vector3.zero).Destroyed);

            // The vacuum shot of the drag aimer toward -z, asked twice, aims the same both times.
            var aim = new Aim2DProjectile(Vector3.zero, new Vector3(0, 0, -509.684f), new Speed(100), new DecelerationConstantCd(new Mass(1), new Length(0.1), 0));
            Assert.Equal(AimOutcome.Successful, aim.Calculate(out Vector3 first));
            Assert.Equal(AimOutcome.Successful, aim.Calculate(out Vector3 second));
            Assert.True(first.z < -95 && Vector3.Distance(first, second) < 0.01f, first + " then " + second);
        }

        [Fact]
        public void ComponentHealthBuildsUpDamageAndSlowsRounds()
        {
            var health = new ComponentHealth(new OneCubicMetre(), new Material());
            // 1 kg at 100 m/s head-on carries 5000 J; destroying the part takes 1000 J, and the
            // rest leaves at √(2·4000/1) = 89.44 m/s.
            float v = 100;
            Assert.True(health.KineticHit(new Mass(1), Angle.Zero, ref v));
            Assert.Equal(89.443f, v, 2);
            // At 60° only half the energy counts: 1 kg at 40 m/s gives 400 J, not enough.
            v = 40;
            Assert.False(health.KineticHit(new Mass(1), new Angle(60, AngleUnit.Deg), ref v));

            // Partial hits of 0.4 m (0.2 m hole): π·0.2²/4·0.4 = 0.012566 m³ each; seven make
            // 8.8%, the eighth passes 10%.
            for (int i = 0; i < 7; i++)
                Assert.False(health.PartiallyPenetrated(new Length(0.1), new Length(0.4)).Destroyed);
            Assert.Equal(7 * 0.012566f, health.FractionDamaged, 4);
            // Now 8.8% damaged, the part breaks at 912 J: 1 kg at 43 m/s (924.5 J) goes through
            // with the 12.5 J left, √(2·12.465/1) = 4.99 m/s.
            v = 43;
            Assert.True(health.KineticHit(new Mass(1), Angle.Zero, ref v));
            Assert.Equal(4.993f, v, 2);
            Assert.True(health.PartiallyPenetrated(new Length(0.1), new Length(0.4)).Destroyed);
            health.Repaired();
            Assert.Equal(0f, health.FractionDamaged);

            // Past the critical depth each hit adds its hole area; the part is disabled once the
            // area exceeds the critical 0.05 m²: two holes of 0.0314 m².
            var critical = new ComponentHealthWithPenDepthFailureMode(new OneCubicMetre(), new Material(), new Length(0.01), new Area(0.05));
            Assert.False(critical.FullyPenetrated(new Length(0.1), new Length(0.02)).Disabled);
            Assert.True(critical.FullyPenetrated(new Length(0.1), new Length(0.02)).Disabled);
            Assert.False(critical.IsEnabled);
        }

        [Fact]
        public void ShockPhysicsFollowsTheHugoniot()
        {
            // Aluminium (ρ 2.785 g/cc, c0 5.328 km/s, s 1.336): P = ρ(c0 + s·u)u; at u = 0.5 km/s,
            // 2.785·5.996·0.5 = 8.349 GPa, and solving back gives u.
            var rho = new Density(2785);
            var c0 = new Speed(5328);
            Pressure p = Shock.PRESSURE(rho, c0, new Speed(500), 1.336);
            Assert.Equal(8.3494, p.GigaPascal, 3);
            Assert.Equal(500, Shock.SolveSpeed(p, rho, c0, 1.336).MetresPerSecond, 1);

            // Aluminium on aluminium at 1 km/s: the interface moves at u0/2 and the spall layer
            // is L/2·(1 + U/(c0 + 2s·u)) with U = c0 + s·u: 0.94988 of a 10 mm flyer.
            var al = new Material
            {
                Density = rho, SpeedOfSoundInMaterial = 5328, SpeedOfSoundLongitudinal = 9380,
                VelocityCoefficient = 1.336f, UltimateTensileStrength_MPa = 425
            };
            var plate = new ComponentHealth(new OneCubicMetre(), al);
            DamageOutcome spall = plate.SpallingCalc(al, new Length(0.010), new Speed(1000), new Length(0.01), Angle.Zero);
            Assert.Equal(9.4988, spall.SpallLength.Mm, 3);
            // Aluminium onto the steel plate at 1 km/s: the Hugoniots meet at u = 0.3063 km/s
            // (7.85·(4.57 + 1.49u)u = 2.785·(5.328 + 1.336(1 - u))(1 - u) = 12.08 GPa), so the
            // layer is 5·(1 + (4.57 + 1.49u)/(5.328 + 2.672(1 - u))) = 8.499 mm.
            Assert.Equal(8.499, new ComponentHealth(new OneCubicMetre(), new Material()).SpallingCalc(al, new Length(0.010), new Speed(1000), new Length(0.01), Angle.Zero).SpallLength.Mm, 2);
            // Too slow to beat the 425 MPa strength: 5 m/s gives about 0.037 GPa, no spall.
            Assert.Equal(0.0, plate.SpallingCalc(al, new Length(0.010), new Speed(5), new Length(0.01), Angle.Zero).SpallLength.Meters);

            // Sadovsky in open air, 1 kg at 10 m: 0.84/10 + 2.7/100 + 7/1000 = 0.118 atm.
            Assert.Equal(0.118, Shock.Sadovsky_OpenAir(new Mass(1), new Length(10)).atm, 3);
            // Scaled distance R/M^⅓: 20 m from 8 kg is 10.
            Assert.Equal(10.0, Shock.Z(new Length(20), new Mass(8)), 2);
        }

        [Fact]
        public void PiercingModelsFollowTheirFormulas()
        {
            // Oak: 2.306·d·(ρ/1000)·log10(1 + v²/10⁵); at v = 316.23 m/s the log is log10 2:
            // 2.306·0.1·0.75·0.30103 = 52.06 mm, and cos³60° = ⅛ of that at 60°.
            var oak = new PiercingDepthCalc_Oak();
            Assert.Equal(52.06, oak.GetPenetratableDepth(new Mass(1), new Speed(316.2278), new Length(0.1), new Density(750), Angle.Zero).Mm, 1);
            Assert.Equal(52.06 / 8, oak.GetPenetratableDepth(new Mass(1), new Speed(316.2278), new Length(0.1), new Density(750), new Angle(60, AngleUnit.Deg)).Mm, 1);
        }
    }
}
