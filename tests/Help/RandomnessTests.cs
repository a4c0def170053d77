/*
 * Exercises the random helpers with fixed seeds. Reseeding must replay the same draws, and
 * weighted picks must land in proportion to their weights. The index samplers must visit about k
 * of n indices, and boresight errors must turn an aim vector without changing its length. Each
 * test calls Aux.SetSeed before drawing, and the statistical checks allow a band around the
 * expected count rather than an exact figure.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Help;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Help
{
    using Maths = SeltaVel.Core.Help.Maths;

    public class RandomnessTests : HelpWorld
    {
        /// <summary>
        /// Drains a sampler by calling While until it reports false, keeping each index it hands
        /// out in order, so the tests can compare the whole visit list at once.
        /// </summary>
        private static List<int> Visit(ISampling sampling)
        {
            var seen = new List<int>();
            while (sampling.While(out int i))
                seen.Add(i);
            return seen;
        }

        [Fact]
        public void ASeededSequenceRepeats()
        {
            Aux.SetSeed(7);
            int[] first = Enumerable.Range(0, 5).Select(_ => Aux.Rnd.Next()).ToArray();
            ulong big = Aux.Rnd.NextInt64();
            // Seed 7 is set again, so the five Next values and the following 64-bit draw must come
            // back identical and in the same order.
            Aux.SetSeed(7);
            Assert.Equal(first, Enumerable.Range(0, 5).Select(_ => Aux.Rnd.Next()).ToArray());
            Assert.Equal(big, Aux.Rnd.NextInt64());

            for (int i = 0; i < 100; i++)
            {
                // Both bounds of RandomRange are accepted, and UnitVector2 must have length 1 to
                // four decimal places.
                Assert.InRange(Aux.RandomRange(2f, 6f), 2f, 6f);
                Assert.Equal(1f, Aux.Rnd.UnitVector2().magnitude, 4);
            }
            // An empty list gives the default 0 rather than throwing.
            Assert.Equal(0, Aux.GetRandomFromList(new List<int>()));
        }

        [Fact]
        public void PicksFollowTheirWeights()
        {
            Aux.SetSeed(1);
            // Weights 1 and 3 pick the second three times in four.
            int seconds = Enumerable.Range(0, 4000).Count(_ => Aux.RandomFromWeights(new List<float> { 1, 3 }) == 1);
            // Three quarters of 4000 is 3000, and the band allows 120 either way.
            Assert.InRange(seconds, 2880, 3120);
            for (int i = 0; i < 50; i++)
            {
                // Zero weights are never chosen, whichever overload is used, so index 1 must win
                // every time.
                Assert.Equal(1, Aux.RandomFromWeights(new List<float> { 0, 2, 0 }));
                Assert.Equal(1, Aux.RandomFromWeights(new float[] { 0, 2, 0 }));
                Assert.Equal(1, Maths.GetChoice(new[] { 0f, 1f, 0f }, 0));
            }
            // With no positive weight, whether all zero or empty, the pick is -1.
            Assert.Equal(-1, Aux.RandomFromWeights(new List<float> { 0, 0 }));
            Assert.Equal(-1, Aux.RandomFromWeights(new List<float>()));

            // Running totals 0.25 and 1: the first is picked a quarter of the time, but an eighth
            // once the draw is doubled by a factor of 1.
            int firsts = Enumerable.Range(0, 4000).Count(_ => Maths.GetChoice(new[] { 0.25f, 0.75f }, 0) == 0);
            // A quarter of 4000 is 1000, allowed 120 either way.
            Assert.InRange(firsts, 880, 1120);
            firsts = Enumerable.Range(0, 4000).Count(_ => Maths.GetChoice(new[] { 0.25f, 0.75f }, 1) == 0);
            // An eighth of 4000 is 500, allowed 100 either way.
            Assert.InRange(firsts, 400, 600);
        }

        [Fact]
        public void SamplingVisitsAboutKOfNIndices()
        {
            Aux.SetSeed(3);
            // 100 of 1000: every 10th from an offset below 10.
            ISampling even = StepAndOffset.Generate(1000, 100);
            List<int> seen = Visit(even);
            Assert.Equal(10f, even.Step);
            Assert.Equal(100, seen.Count);
            Assert.InRange(seen[0], 0, 9);
            Assert.Equal(Enumerable.Range(0, 100).Select(k => seen[0] + 10 * k), seen);
            // When k is larger than n, every index from 0 to n-1 is visited once.
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Visit(StepAndOffset.Generate(5, 10)));

            // Random jumps of 1 to 19 average 10, so about 100 rising indices within 0..999.
            seen = Visit(RandomStepAndOffset.Generate(1000, 100));
            Assert.InRange(seen.Count, 80, 120);
            // The first index may fall anywhere from 0 to 18, one below the largest jump.
            Assert.InRange(seen[0], 0, 18);
            Assert.True(seen.Zip(seen.Skip(1), (a, b) => b - a).All(d => d >= 1 && d <= 19));
            Assert.True(seen.Last() < 1000);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Visit(RandomStepAndOffset.Generate(5, 10)));
        }

        [Fact]
        public void BoresightErrorsTurnByUpToTheErrorAndKeepTheLength()
        {
            Aux.SetSeed(5);
            var aim = new Vector3(0, 0, 10);
            float widest = 0;
            for (int i = 0; i < 200; i++)
            {
                Vector3 shot = BoresightErrors.AdjustForAccuracy(aim, 2f);
                Assert.Equal(10f, shot.magnitude, 3);
                // Up to 2° of pitch and 2° of yaw: at most √8 ≈ 2.83° off.
                widest = Mathf.Max(widest, Vector3.Angle(aim, shot));
                // With the third argument 0.1 the length may vary; the test allows 9 to 11, a
                // tenth either way of 10.
                Assert.InRange(BoresightErrors.AdjustForAccuracy(aim, 2f, 0.1f).magnitude, 9f, 11f);
            }
            // The widest turn must reach at least 1°, so the errors are not all near zero, and
            // stay within the √8 bound.
            Assert.InRange(widest, 1f, 2.83f);
            // An error of zero returns the aim unchanged, and the angle form returns the identity
            // rotation.
            Assert.Equal(aim, BoresightErrors.AdjustForAccuracy(aim, 0f));
            Assert.Equal(Quaternion.identity, BoresightErrors.AdjustForAccuracyAngle(0f));
        }
    }
}
