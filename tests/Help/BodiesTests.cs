using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing.Internal;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using UnityEngine;
using Xunit;
using Time = SeltaVel.Core.Units.Time;

namespace SeltaVel.Core.Tests.Help
{
    public class BodiesTests : HelpWorld
    {
        private class Ship : Clusterer.IClusterable<Ship>
        {
            public string Name;
            public Vector3d ClusteringPosition { get; set; }
            public double GetSquareClusterDistance(Ship other) => 100;
        }

        private class Block : IMoment
        {
            public double Kg = 1000;
            public Vector3i LocalPosition { get; set; }
            public bool IsAlive { get; set; } = true;
            public Mass GetTotalMassOfParts() => new Mass(Kg);
        }

        [Fact]
        public void ShipsWithin10OnTheGroundFormChainedClusters()
        {
            Ship At(string name, double x, double y) => new Ship { Name = name, ClusteringPosition = new Vector3d(x, y, 0) };
            // A-C are 16 apart but linked through B; D and E are 5 apart on the ground whatever
            // their height; F is exactly 10 from E, which does not link.
            var ships = new List<Ship> { At("A", 0, 0), At("B", 8, 0), At("C", 16, 0), At("D", 40, 500), At("E", 45, -500), At("F", 55, 0) };
            var clusters = new List<string>();
            Clusterer.ClusterThese(ships, cluster => clusters.Add(string.Concat(cluster.Select(s => s.Name).OrderBy(n => n))));

            Assert.Empty(ships);
            Assert.Equal(new[] { "ABC", "DE", "F" }, clusters.OrderBy(c => c));
        }

        [Fact]
        public void InertiaOfPointMassesIsSummedAboutTheCentreOfMass()
        {
            var body = new GameObject("hull").AddComponent<Rigidbody>();
            var calc = new InertiaTensorCalculation(body);
            // A tonne 10 m either side along x: m r² = 2 × 1000 × 100 = 200000 kg m² about y and z, none about x.
            var blocks = new List<IMoment>
            {
                new Block { LocalPosition = new Vector3i(10, 0, 0) },
                new Block { LocalPosition = new Vector3i(-10, 0, 0) },
                new Block { Kg = 1e6, LocalPosition = new Vector3i(0, 50, 0), IsAlive = false },
            };
            calc.CalculateIntertialTensorFast(Vector3.zero, blocks);
            Assert.Equal(200000, calc.MomentOfInertia.KgMSquared, 6);
            // The engine gets it scaled by 0.001, and at least 1 on each axis.
            Near(new Vector3(1, 200, 200), body.inertiaTensor);

            // About (10, 0, 0) one tonne sits 20 m away: 400000 kg m².
            calc.CalculateIntertialTensorFast(new Vector3(10, 0, 0), blocks);
            Assert.Equal(400000, calc.MomentOfInertia.KgMSquared, 6);

            // A change whose squared size is 1 or less is not passed on.
            calc.SetInertialTensor(new Vector3(1, 1, 1.5f));
            calc.SetInertialTensor(new Vector3(1, 1, 1.9f));
            Assert.Equal(new Vector3(1, 1, 1.5f), body.inertiaTensor);

            // 2 kg at 0.5 m from an axis is 0.5 kg m².
            Assert.Equal(0.5, Moments.MomentOfInertia_PointDistantFromAxis(new Mass(2), new Length(0.5)).KgMSquared, 9);
        }

        [Fact]
        public void InertiaIsRecalculatedOverFramesOnRequest()
        {
            new GameObject("runner").AddComponent<CoroutineRunner>();
            var body = new GameObject("hull").AddComponent<Rigidbody>();
            var calc = new InertiaTensorCalculation(body);
            // 250 blocks of 4 kg, 10 m from the centre: 250 × 4 × 100 = 100000 kg m², worked 100 at a time.
            var blocks = Enumerable.Range(0, 250).Select(i => (IMoment)new Block { Kg = 4, LocalPosition = new Vector3i(i % 2 == 0 ? 10 : -10, 0, 0) }).ToList();

            calc.RunUpdate(Vector3.zero, blocks);
            Assert.Equal(0, calc.MomentOfInertia.KgMSquared);

            calc.RecalculationNeeded = true;
            calc.RunUpdate(Vector3.zero, blocks);
            Assert.False(calc.RecalculationNeeded);
            Assert.Equal(0, calc.MomentOfInertia.KgMSquared);
            // A request made while the run is going waits for a RunUpdate after it ends.
            calc.RecalculationNeeded = true;
            calc.RunUpdate(Vector3.zero, blocks);
            Assert.True(calc.RecalculationNeeded);
            FrameDriver.Frames(3);
            Assert.Equal(100000, calc.MomentOfInertia.KgMSquared, 6);
            Near(new Vector3(1, 100, 100), body.inertiaTensor);

            // With 100 blocks left: 40000 kg m².
            blocks.RemoveRange(0, 150);
            calc.RunUpdate(Vector3.zero, blocks);
            Assert.False(calc.RecalculationNeeded);
            FrameDriver.Frames(2);
            Assert.Equal(40000, calc.MomentOfInertia.KgMSquared, 6);
            Near(new Vector3(1, 40, 40), body.inertiaTensor);
            calc.CleanUp();
        }

        [Fact]
        public void ATorqueIsAppliedAsACoupleAboutThePoint()
        {
            var body = new GameObject("hull").AddComponent<Rigidbody>();
            body.useGravity = false;
            body.angularDrag = 0;
            // 3 kg m² spun up to 2 rad/s in 1 s needs 6 N m, about y; no net force.
            PhysicsConstants.AddTorqueAtPosition(body, Vector3.zero, Vector3.up, new AngularRate(2, AngularRateUnit.RadPerSecond),
                new MomentOfInertia(3, MomentOfInertiaUnit.KgMSquared), new Time(1, TimeUnit.Seconds));
            FrameDriver.Frame(0.02f);
            Near(new Vector3(0, 6 * 0.02f, 0), body.angularVelocity);
            Assert.Equal(Vector3.zero, body.velocity);
        }
    }
}
