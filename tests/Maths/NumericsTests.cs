using System;
using System.Linq;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Units;
using UnityEngine;
using Time = SeltaVel.Core.Units.Time;
using Xunit;

namespace SeltaVel.Core.Tests.Maths
{
    public class NumericsTests
    {
        [Fact]
        public void PolynomialRootsMatchTheirFactors()
        {
            // x² - 3x + 2 = (x - 1)(x - 2).
            Vector2 q = QuadraticEquation.GetRoots(1, -3, 2);
            Assert.Equal(1f, q.x, 5);
            Assert.Equal(2f, q.y, 5);
            // x² - 2x reaches -1 at its turning point 1, which lies outside 2..3.
            Assert.Equal(new Vector2(0, 3), QuadraticEquation.GetMinMaxOnInterval(1, -2, 0, 2, 3));

            // (x-1)(x-2)(x-3)(x-4) = x⁴ - 10x³ + 35x² - 50x + 24: four real roots.
            Vector4 r = QuarticEquation.GetRoots(1, -10, 35, -50, 24);
            var roots = new[] { r.x, r.y, r.z, r.w }.OrderBy(t => t).ToArray();
            for (int i = 0; i < 4; i++)
                Assert.Equal(i + 1, roots[i], 3);

            // Newton-Raphson from 4.3 settles on the nearest root, 4.
            Assert.Equal(4.0, QuarticEquation.NewtonRaphsond(1, -10, 35, -50, 24, 4.3, 20), 9);
        }

        [Fact]
        public void QuarticWithOnlyTwoRealRootsLeavesTheOthersNaN()
        {
            // (x² + 1)(x - 1)(x + 2) = x⁴ + x³ - x² + x - 2: real roots 1 and -2, then a complex pair.
            Vector4 r = QuarticEquation.GetRoots(1, 1, -1, 1, -2);
            var real = new[] { r.x, r.y }.OrderBy(t => t).ToArray();
            Assert.Equal(-2f, real[0], 3);
            Assert.Equal(1f, real[1], 3);
            Assert.True(float.IsNaN(r.z) && float.IsNaN(r.w));

            // x² + 1 has no real root; a zero a falls back to the linear root of 2x - 4.
            Assert.True(float.IsNaN(QuadraticEquation.GetRoots(1, 0, 1).x));
            Vector2 linear = QuadraticEquation.GetRoots(0, 2, -4);
            Assert.Equal(2f, linear.x, 6);
            Assert.True(float.IsNaN(linear.y));
        }

        [Fact]
        public void IntegratorsGiveKnownIntegrals()
        {
            // ∫₀^π sin x dx = 2; the trapezoid error with 1000 points is about π³/(12·999²) ≈ 2.6e-6.
            Assert.Equal(2.0, new Integration(Math.Sin).Integrate(0, Math.PI), 5);

            // ∫₀^2s t dt = 2 (value × seconds), through the typed integrator over Time.
            var timeIntegral = new TimeIntegrator(t => t.Seconds).Integrate(Time.ZeroSecond, new Time(2, TimeUnit.Seconds), 101);
            Assert.Equal(2.0, timeIntegral, 9);

            // Left rectangles over samples: y = 1, 2, 3 held for one unit each until x reaches 3.
            var data = new DataIntegration(new double[] { 0, 1, 2, 3, 4 }, new double[] { 1, 2, 3, 4, 5 }, 0, 3);
            Assert.Equal(6.0, data.Integral, 12);
            Assert.Equal(6.0, data.Integrate(0, 3), 12);
        }

        [Fact]
        public void IntegratorsRefuseNaNSamples()
        {
            Assert.Throws<NotSupportedException>(() => new Integration(x => x > 0.5 ? double.NaN : x).Integrate(0, 1, 11));
            Assert.Throws<NotSupportedException>(() => new DataIntegration(new double[] { 0, 1, 2 }, new double[] { 1, double.NaN, 1 }, 0, 2));
        }

        [Fact]
        public void InterpolationIsLinearBetweenPointsForRisingAndFallingX()
        {
            var rising = new Interpolation(new double[] { 0, 1, 2 }, new double[] { 0, 10, 30 });
            Assert.Equal(20.0, rising.InterpolateAt(1.5), 12);
            Assert.Equal(10.0, rising.InterpolateAt(1), 12);

            var falling = new Interpolation(new double[] { 2, 1, 0 }, new double[] { 30, 10, 0 });
            Assert.Equal(5.0, falling.InterpolateAt(0.5), 12);

            // Outside the points nothing brackets x and 0 comes back.
            Assert.Equal(0.0, rising.InterpolateAt(5), 12);
        }

        [Fact]
        public void IntersectionAndBrentFindKnownRoots()
        {
            // x² rises through the line y = 2 at √2; 4 - x² falls through it at the same place.
            var rising = new IntersectionFinder(x => x * x, x => 2) { StartsLessThan = false };
            Assert.Equal(Math.Sqrt(2), rising.Find(0, 2), 6);
            var falling = new IntersectionFinder(x => 4 - x * x, x => 2);
            Assert.Equal(Math.Sqrt(2), falling.Find(0, 2), 6);
            Assert.Throws<ArithmeticException>(() => new IntersectionFinder(x => double.NaN, x => 2).Find(0, 2));

            // Wallis's cubic x³ - 2x - 5 has its real root at 2.0945514815.
            int saved = RootFinding.maxIterations;
            try
            {
                RootFinding.maxIterations = 100;
                var outcome = RootFinding.Brent(x => x * x * x - 2 * x - 5, out float root, 2, 3, 1e-6f, out int iterations, out float fRoot);
                Assert.Equal(RootFindReturn.Success, outcome);
                Assert.Equal(2.0945514815, root, 5);
                Assert.True(iterations < 20);
            }
            finally
            {
                RootFinding.maxIterations = saved;
            }
        }

        [Fact]
        public void BrentReportsUnbracketedRangesAndTheIterationCap()
        {
            int saved = RootFinding.maxIterations;
            try
            {
                RootFinding.maxIterations = 100;
                Assert.Equal(RootFindReturn.BothPositive, RootFinding.Brent(x => x * x + 1, out _, -1, 1, 1e-6f, out _, out _));
                Assert.Equal(RootFindReturn.BothNegative, RootFinding.Brent(x => -x * x - 1, out _, -1, 1, 1e-6f, out _, out _));

                // One step cannot narrow [0, 10] to 1e-6 around the root of x - 3.3.
                RootFinding.maxIterations = 1;
                Assert.Equal(RootFindReturn.MaxIterations, RootFinding.Brent(x => x - 3.3f, out _, 0, 10, 1e-6f, out int iterations, out _));
                Assert.Equal(1, iterations);
            }
            finally
            {
                RootFinding.maxIterations = saved;
            }
        }
    }
}
