using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Ballistics.External;
using SeltaVel.Core.Buoyancy;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Returns.PositionAndRotation;
using SeltaVel.Core.SeaSurface;
using SeltaVel.Core.Timing.Internal;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames;
using SeltaVel.Core.UniverseRepresentation.Positioning.Frames.Points;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Maths
{
    public class SeaAndBuoyancyTests
    {
        private class FlatPlanet : IPlanetConstants
        {
            public string PlanetName => "flat";
            public Vector3d PlanetCentre => new Vector3d(0, 0, 0);
            public float PlanetRadius => 1000;
            public bool FlatWorld => true;
            public Acceleration GetGravityForAltitude(float alt) => new Acceleration(9.81, AccelerationUnit.MetersPerSecondSquared);
        }

        /// <summary>
        /// Sea 2 m high with a 20 m wavelength along z and no motion, seen from a frame whose
        /// origin is 20 m above sea level: the water is at 2·sin(2π·z/20) - 20 in the frame.
        /// </summary>
        private static void WithSea(Action<CalculationParameters> test)
        {
            var planet = new FlatPlanet();
            Vector3 savedShift = WaveSettings.Shift;
            try
            {
                PlanetList.AddPlanet(planet);
                WaveSettings.Shift = Vector3.zero;
                var waves = new WaveSettings { amplitude = 2, frequency = 0.05f, speed = 0, direction = 0, Time = 0 };
                var frame = new UniversalFrame(new UniversalTransform(new Vector3d(0, 20, 0), Quaternion.identity));
                test(new CalculationParameters(waves, Vector3.zero, Quaternion.identity, frame));
            }
            finally
            {
                PlanetList.RemovePlanet(planet);
                WaveSettings.Shift = savedShift;
            }
        }

        private static float Sea(float z) => 2 * Mathf.Sin(2 * Mathf.PI * z / 20) - 20;

        [Fact]
        public void FullResolutionFinderCachesTheWaveHeightAtEachPoint()
        {
            WithSea(parameters =>
            {
                var finder = new FullResolutionFinder<Vector3i>(v => v);
                Assert.Equal(-10000f, finder.GetWaterLevel(0, 5));

                finder.UpdateAll(true, new List<Vector3i> { new Vector3i(0, 0, 5), new Vector3i(3, 0, 0) }, parameters);
                // A quarter wavelength along z is the crest: 2 - 20 = -18; z = 0 is the still level.
                Assert.Equal(-18f, finder.GetWaterLevel(0, 5), 4);
                Assert.Equal(-20f, finder.GetWaterLevel(new Vector3i(3, 7, 0)), 4);
                Assert.Equal(-18f, finder.MaximumWaterLevel, 4);
                Assert.True(finder.IsPossiblyInWater);

                // A point not in the batch is worked out from the last parameters: z = 15 is a trough.
                Assert.Equal(-22f, finder.GetWaterLevel(0, 15), 4);

                finder.CleanUp();
                Assert.Equal(-10000f, finder.GetWaterLevel(0, 5));
            });
        }

        [Fact]
        public void DownsampledFinderSharesOneHeightPerCell()
        {
            WithSea(parameters =>
            {
                // Cells 4 wide: z = 4 and z = 5 both round to cell 1 (1 and 1.25), and only the
                // first one met is sampled; z = 6 (1.5, rounded to even) and z = 7 (1.75) share
                // cell 2, which holds z = 7's height.
                var finder = new DownsampledResolutionFinder<Vector3i>(v => v, 4);
                finder.UpdateAll(true, new List<Vector3i> { new Vector3i(0, 0, 4), new Vector3i(0, 0, 5), new Vector3i(0, 0, 7) }, parameters);
                Assert.Equal(Sea(4), finder.GetWaterLevel(0, 5), 4);
                Assert.Equal(Sea(7), finder.GetWaterLevel(0, 6), 4);
                Assert.Equal(Sea(4), finder.MaximumWaterLevel, 4);
                Assert.Equal(4, finder.DownsamplingFactor);

                // A later batch samples its cells afresh.
                finder.UpdateAll(true, new List<Vector3i> { new Vector3i(0, 0, 5) }, parameters);
                Assert.Equal(Sea(5), finder.GetWaterLevel(0, 4), 4);

                Assert.Throws<ArithmeticException>(() => new DownsampledResolutionFinder<Vector3i>(v => v, 1));
            });
        }

        private class FlatWater : ILocalWaterLevelFinder
        {
            public float Level;
            public float GetWaterLevel(Vector3i localPosition) => Level;
            public float GetWaterLevel(int x, int z) => Level;
            public IStorageTwoD<float> WaterLevelArray => null;
            public bool IsPossiblyInWater { get; set; } = true;
            public float MaximumWaterLevel => Level;
            public void CleanUp() { }
            public int DownsamplingFactor => 1;
        }

        private static List<BuoyancyObject> Row(int n) =>
            Enumerable.Range(0, n).Select(i => new BuoyancyObject { LocalPosition = new Vector3i(i, 0, 0), Volume = 1, IsAlive = true }).ToList();

        private static void WithRunner(Action test)
        {
            FrameDriver.Reset();
            CoroutineRunner.i = null;
            try
            {
                test();
            }
            finally
            {
                CoroutineRunner.i = null;
                FrameDriver.Reset();
            }
        }

        private static void AssertChunks(List<BuoyancyElement> bits, float perBlock)
        {
            // 250 blocks along x in chunks of 100: centres 49.5, 149.5 and 224.5.
            Assert.Equal(3, bits.Count);
            Assert.Equal(49.5f, bits[0].LocalPosition.x, 3);
            Assert.Equal(149.5f, bits[1].LocalPosition.x, 3);
            Assert.Equal(224.5f, bits[2].LocalPosition.x, 3);
            Assert.Equal(100 * perBlock, bits[0].UnderwaterVolume.M3, 3);
            Assert.Equal(50 * perBlock, bits[2].UnderwaterVolume.M3, 3);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BuoyancyCalculatorsRefreshTheirElementsOverFrames(bool sparse)
        {
            WithRunner(() =>
            {
                new GameObject("runner").AddComponent<CoroutineRunner>();
                var hull = new GameObject("hull");
                var pose = new PositionAndRotationReturnTransform(hull.transform);
                IBuoyancyCalculator calc = sparse
                    ? (IBuoyancyCalculator) new BuoyancyCalculatorSparse(Row(250), pose)
                    : new BuoyancyCalculatorFull(Row(250), pose);
                var water = new FlatWater();

                // Blocks sit at y = 0 and count from half a metre lower, so 0.5 m³ of each 1 m³
                // block is under still water at 0.
                calc.KickOffIfNeccessary(water);
                FrameDriver.Frames(3);
                AssertChunks(calc.Bits, 0.5f);

                // Sunk by a metre, each block counts fully (submersion is capped at 1 m).
                hull.transform.position = new Vector3(0, -1, 0);
                FrameDriver.Frames(4);
                AssertChunks(calc.Bits, 1f);

                // Out of the water, everything is cleared.
                water.IsPossiblyInWater = false;
                FrameDriver.Frames(4);
                Assert.Empty(calc.Bits);

                // Once stopped, a pass back in the water is never made.
                calc.Stop();
                water.IsPossiblyInWater = true;
                FrameDriver.Frames(4);
                Assert.Empty(calc.Bits);
            });
        }

        [Fact]
        public void SparseBuoyancyChunksCountDeadBlocksToo()
        {
            WithRunner(() =>
            {
                new GameObject("runner").AddComponent<CoroutineRunner>();
                var blocks = Row(120);
                for (int i = 0; i < 5; i++) blocks[i].IsAlive = false;
                var calc = new BuoyancyCalculatorSparse(blocks, new PositionAndRotationReturnConstant(Vector3.zero, Quaternion.identity));

                // Under 1000 blocks every one is sampled; chunks of 100 hold blocks 5-99 and 100-119,
                // half a cubic metre each.
                calc.KickOffIfNeccessary(new FlatWater());
                FrameDriver.Frames(3);
                Assert.Equal(new[] { 47.5, 10 }, calc.Bits.Select(b => Math.Round(b.UnderwaterVolume.M3, 3)));
                Assert.Equal(52f, calc.Bits[0].LocalPosition.x, 3);
            });
        }

        [Fact]
        public void BuoyancyStartsOnceTheCoroutineRunnerExists()
        {
            WithRunner(() =>
            {
                var pose = new PositionAndRotationReturnConstant(Vector3.zero, Quaternion.identity);
                var calc = new BuoyancyCalculatorFull(Row(250), pose);
                var water = new FlatWater();

                calc.KickOffIfNeccessary(water);
                FrameDriver.Frames(3);
                Assert.Empty(calc.Bits);

                new GameObject("runner").AddComponent<CoroutineRunner>();
                calc.KickOffIfNeccessary(water);
                FrameDriver.Frames(3);
                AssertChunks(calc.Bits, 0.5f);
            });
        }
    }
}
