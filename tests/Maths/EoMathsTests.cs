using System;
using System.Linq;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Types;
using Xunit;

namespace SeltaVel.Core.Tests.Maths
{
    public class EoMathsTests
    {
        [Fact]
        public void ScalarHelpersGiveTextbookValues()
        {
            // Standard normal density at its mean is 1/√(2π).
            Assert.Equal(1 / Math.Sqrt(2 * Math.PI), EoMaths.NormalLikelihood(3, 3, 1), 12);
            // sinc(½) = sin(π/2)/(π/2) = 2/π, and sinc(0) = 1.
            Assert.Equal(2 / Math.PI, EoMaths.Sinc(0.5), 12);
            Assert.Equal(1.0, EoMaths.Sinc(0), 12);
            // erf(1) = 0.842701; the approximation claims 0.0025 at worst, and erf is odd.
            Assert.Equal(0.842701, EoMaths.ErrorFunctionApprox(1), 2);
            Assert.Equal(-EoMaths.ErrorFunctionApprox(1), EoMaths.ErrorFunctionApprox(-1), 12);
            // Turning 350° one way is turning 10° the other.
            Assert.Equal(-10.0, EoMaths.FixRotation180To180(350), 12);
            Assert.Equal(150.0, EoMaths.LinearInterpolate(0, 10, 100, 200, 5), 12);
            Assert.Equal(-0.5, EoMaths.MagnitudeNoLessThan(-0.2, 0.5), 12);

            // x to y about +z is a quarter turn one way, y to x the other.
            var x = new Vector3d(1, 0, 0);
            var y = new Vector3d(0, 3, 0);
            var z = new Vector3d(0, 0, 1);
            Assert.Equal(90.0, EoMaths.GetSignedAngle(x, y, z).Deg, 9);
            Assert.Equal(-90.0, EoMaths.GetSignedAngle(y, x, z).Deg, 9);
        }

        [Fact]
        public void MatrixAndFrameHelpersInvertEachOther()
        {
            var a = new double[,] { { 4, 7 }, { 2, 6 } };
            var product = EoMaths.MatrixMultiply(a, EoMaths.Invert2By2(a));
            Assert.Equal(1.0, product[0, 0], 12);
            Assert.Equal(0.0, product[0, 1], 12);
            Assert.Equal(0.0, product[1, 0], 12);
            Assert.Equal(1.0, product[1, 1], 12);
            Assert.Equal(7.0, EoMaths.MatrixTranspose(a)[1, 0], 12);
            Assert.Throws<ArithmeticException>(() => EoMaths.MatrixAdd(a, new double[3, 3]));

            // A parent at (10,0,0) yawed 90°: local forward (0,0,5) lies along global +x.
            var rot = Quaterniond.Euler(0, 90, 0);
            var parent = new Vector3d(10, 0, 0);
            Vector3d global = EoMaths.LocalPointToGlobalPoint(new Vector3d(0, 0, 5), rot, parent);
            Assert.Equal(15.0, global.x, 9);
            Assert.Equal(0.0, global.z, 9);
            Vector3d back = EoMaths.GlobalPointToLocalPoint(global, rot, parent);
            Assert.Equal(5.0, back.z, 9);

            // From (0,10,0) along (1,-2,0) the ground is met at (5,0,0); 4 m up it is met at (3,4,0).
            Assert.Equal(5.0, EoMaths.FindIntersectWithGroundPlane(new Vector3d(0, 10, 0), new Vector3d(1, -2, 0)).x, 9);
            Assert.Equal(3.0, EoMaths.FindIntersectWithGroundPlaneAtAltitude(new Vector3d(0, 10, 0), new Vector3d(1, -2, 0), 4).x, 9);
            Assert.Equal(5.0, EoMaths.ClosestPointOnALine(new Vector3d(0, 0, 0), new Vector3d(2, 0, 0), new Vector3d(5, 3, 0)).x, 9);
        }

        [Fact]
        public void DriftStaysOnTheBracketAndCentresOnTheStart()
        {
            // The bin weights are symmetric about the start, so the draws average to it; 2000
            // draws from a spread of about 1 give a standard error near 0.02.
            var draws = Enumerable.Range(0, 2000).Select(_ => EoMaths.DriftInANormalDistribution(10, 2, 1)).ToArray();
            Assert.All(draws, d => Assert.InRange(d, 8.0, 12.0));
            Assert.InRange(draws.Average(), 9.85, 10.15);
        }

        [Fact]
        public void CircularShiftsMoveTheOriginAndStatsGivePercentError()
        {
            // fftshift of a 4×4 grid moves element [0,0] to the centre [2,2].
            var grid = new double[4, 4];
            grid[0, 0] = 1;
            Assert.Equal(1.0, CircShift.FFTShift(grid)[2, 2]);

            // A shift of (1,2) makes output [i,j] read input [i+1, j+2].
            var ints = new int[3, 3];
            ints[1, 2] = 7;
            Assert.Equal(7, CircShift.CircularShift(ints, 1, 2)[0, 0]);

            // The flat form on a 3×3 grid (x fastest) does the same.
            var flat = new int[9];
            flat[1 + 3 * 2] = 7;
            Assert.Equal(7, CircShift.CircShift2D(flat, 3, 3, 1, 2)[0]);

            Assert.Equal(5.0, Stats.AbsolutePercentageError(200, 190), 12);
        }

        [Fact]
        public void TheFlatShiftWrapsEachRowOfANonSquareGrid()
        {
            // Two rows of four, shifted by one along x: each row turns left by one.
            Assert.Equal(new[] { 1, 2, 3, 0, 5, 6, 7, 4 }, CircShift.CircShift2D(Enumerable.Range(0, 8).ToArray(), 4, 2, 1, 0));
        }
    }
}
