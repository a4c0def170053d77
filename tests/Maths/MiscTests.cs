using System;
using System.Linq;
using SeltaVel.Core.Arrays;
using SeltaVel.Core.Ballistics.Final.Piercing;
using SeltaVel.Core.DataSources.Scales;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Misc;
using SeltaVel.Core.Types;
using SeltaVel.Core.Units;
using Xunit;

namespace SeltaVel.Core.Tests.Maths
{
    public class MiscTests
    {
        [Fact]
        public void FrameTreesComposeOffsetsAndTurns()
        {
            // World → yawed 90° at (10,0,0) → child 5 m ahead: ahead is +x after the yaw, so the
            // child sits at (15,0,0) and turns with its parent.
            var world = new WorldFrame();
            var turret = new YFrame(new Angle(90, AngleUnit.Deg), world) { LocalPosition = new Vector3d(10, 0, 0), Name = "turret" };
            var barrel = new EmptyFrame(turret) { LocalPosition = new Vector3d(0, 0, 5) };

            Vector3d p = barrel.PositionInFrame(world);
            Assert.Equal(15.0, p.x, 6);
            Assert.Equal(0.0, p.z, 6);
            Vector3d pointing = barrel.RotationInFrame(world) * new Vector3d(0, 0, 1);
            Assert.Equal(1.0, pointing.x, 6);

            // Measured in the turret's own frame the barrel is just its local offset.
            Assert.Equal(5.0, barrel.PositionInFrame(turret).z, 6);

            // A disabled frame adds no turn but still passes on its parents'.
            turret.Enabled = false;
            Assert.Equal(1.0, (barrel.RotationInFrame(world) * new Vector3d(0, 0, 1)).z, 6);

            Assert.Same(turret, barrel.FindParent(f => f.Name == "turret"));
            Assert.Null(barrel.FindParent(f => f.Name == "missing"));
        }

        private static Psf GaussianPsf(int n)
        {
            // A round Gaussian on an n×n grid with one element per pixel.
            var data = new double[n, n];
            int c = n / 2 - 1;
            for (int x = 0; x < n; x++)
                for (int y = 0; y < n; y++)
                    data[x, y] = Math.Exp(-((x - c) * (x - c) + (y - c) * (y - c)) / 4.0);
            var scale = new LinScale(0, n - 1, n);
            return new Psf(new HelpfulArrayDouble(data), scale, scale, new LinScale(0, n, n));
        }

        [Fact]
        public void OpticsBuildsZeroSumMatchedFiltersOfUnitNoiseGain()
        {
            Psf psf = GaussianPsf(32);
            Assert.Equal(1.0, psf.ElementsPerPixel, 12);
            Assert.Equal(1.0, psf.CentralValue, 12);

            // 9×9 filter: a 3×3 core of PSF samples, a 2-wide border of equal negatives, and
            // the whole summing to zero.
            ISpatialFilterKernal filter = SpatialFilterKernal.GenerateMatchedFilter(3, 9, 2, psf);
            Assert.Equal(0.0, filter.Kernal.SumFn(t => t), 12);
            Assert.Equal(4, filter.ElementsLeftOfCentre);
            double core = 1 + 4 * Math.Exp(-0.25) + 4 * Math.Exp(-0.5);
            Assert.Equal(-core / 56, filter.Kernal.SumFn((v, x, y) => x == 0 && y == 0 ? v : 0), 12);

            // Scaling for unit noise gain makes the squares sum to 1.
            filter.ScaleVarianceToProvideUnityRandomNoiseGain();
            Assert.Equal(1.0, filter.Kernal.SumFn(t => t * t), 9);

            Assert.Throws<ArithmeticException>(() => SpatialFilterKernal.GenerateMatchedFilter(4, 9, 2, psf));
            Assert.Throws<ArithmeticException>(() => SpatialFilterKernal.GenerateMatchedFilter(3, 9, 4, psf));
            Assert.Throws<Exception>(() => new SpatialFilterKernal(new HelpfulArrayDouble(new double[4, 4])).ElementsLeftOfCentre);
        }

        [Fact]
        public void PsfNormalisesAgainstItsPixelNeighbourhoodAndSamplesAroundItsCentre()
        {
            Psf psf = GaussianPsf(32);
            // Sampling 11×11 around the centre with no offset puts the peak in the middle.
            var sample = psf.SampleOutAnArray(0, 0);
            Assert.Equal(1.0, sample[5, 5], 12);
            Assert.Equal(Math.Exp(-0.25), sample[6, 5], 12);

            // Normalising divides the centre by the sum over its ±7 pixel neighbourhood.
            double sum = 0;
            for (int i = -7; i <= 7; i++)
                for (int j = -7; j <= 7; j++)
                    sum += Math.Exp(-(i * i + j * j) / 4.0);
            psf.Normalise();
            Assert.Equal(1 / sum, psf.CentralValue, 9);
        }

        [Fact]
        public void LensProjectionsMapAnglesToSensorDistancesAndBack()
        {
            // 30° off axis with a 10 mm lens: gnomonic f·tanθ = 5.7735 mm, stereographic
            // 2f·tan(θ/2) = 5.3590 mm, equidistant f·θ = 5.2360 mm, equisolid 2f·sin(θ/2) = 5.1764 mm.
            var f = new Length(10, LengthUnit.Mm);
            var theta = new Angle(30, AngleUnit.Deg);
            var expected = new[]
            {
                (LensEquationType.Gnomonical, 5.7735), (LensEquationType.Stereographic, 5.3590),
                (LensEquationType.Equidistant, 5.2360), (LensEquationType.EquisolidAngle, 5.1764)
            };
            foreach (var (type, mm) in expected)
            {
                Length r = LensEquations.GetAngleToDistanceEq(type)(theta, f);
                Assert.Equal(mm, r.Mm, 4);
                Assert.Equal(30.0, LensEquations.GetDistanceToAngleEq(type)(r, f).Deg, 6);
            }
        }

        [Fact]
        public void MergeSortSortsAndKeepsTheOriginalIndices()
        {
            var small = new MergeSort(new double[] { 1, 3, 2, 4 }).Sort();
            Assert.Equal(new double[] { 1, 2, 3, 4 }, small.X);
            Assert.Equal(new[] { 0, 2, 1, 3 }, small.I);

            // Longer arrays go through the split-and-merge path (halves over 15 elements).
            foreach (int n in new[] { 40, 100, 257 })
            {
                var rnd = new Random(n);
                double[] input = Enumerable.Range(0, n).Select(_ => (double) rnd.Next(50)).ToArray();
                double[] copy = (double[]) input.Clone();
                var sorted = new MergeSort(input).Sort();
                Assert.Equal(copy.OrderBy(t => t).ToArray(), sorted.X);
                for (int i = 0; i < n; i++)
                    Assert.Equal(copy[sorted.I[i]], sorted.X[i]);
                // Equal values keep their input order.
                for (int i = 1; i < n; i++)
                    if (sorted.X[i] == sorted.X[i - 1])
                        Assert.True(sorted.I[i] > sorted.I[i - 1]);
            }
        }

        [Fact]
        public void RegressionAndCentreOfMassGiveExactFits()
        {
            // Points on y = 2x + 1 fit exactly with r = 1; on y = -x, r = -1.
            var fit = new LinearRegression(new[] { new Vector2d(0, 1), new Vector2d(1, 3), new Vector2d(2, 5), new Vector2d(5, 11) });
            Assert.Equal(2.0, fit.Gradient, 12);
            Assert.Equal(1.0, fit.YAxisCross, 12);
            Assert.Equal(1.0, fit.r, 12);
            Assert.Equal(-1.0, new LinearRegression(new[] { new Vector2d(0, 0), new Vector2d(1, -1), new Vector2d(3, -3) }).r, 12);

            // Weight 3 at (2,1) and 1 at (0,1): centre at x = 6/4 = 1.5, y = 1.
            var grid = new double[3, 3];
            grid[2, 1] = 3;
            grid[0, 1] = 1;
            Vector2d c = new CentreOfMass().FindCentreOfMass(new HelpfulArrayDouble(grid));
            Assert.Equal(1.5, c.x, 12);
            Assert.Equal(1.0, c.y, 12);
        }

        [Fact]
        public void HistoricPenetrationFormulasGiveTheirTableValues()
        {
            // 1 lb, 1 in, 1000 ft/s: Tressider 10^-4.44205·1000^1.5 = 1.1427 in; De Marre for mild
            // nickel steel 10^-4.299·1000^1.429 = 0.9727 in.
            var m = new Mass(1 / 2.204);
            var d = new Length(1, LengthUnit.Inch);
            var v = new Speed(1000, SpeedUnit.FeetPerSecond);
            Assert.Equal(1.1427, PiercingCalcs.TRESSIDER_WROUGHT_IRON_THREE(v, m, d).Inches, 2);
            Assert.Equal(0.9727, PiercingCalcs.DE_MARRE_MILD_NICKEL_STEEL_THREE(v, m, d).Inches, 2);
            // The wrought iron De Marre formula is the one the wrought iron piercing model uses.
            Assert.Equal(PiercingCalcs.DE_MARRE_WROUGHT_IRON(v, m, d),
                new PiercingDepthCalc_WroughtIron().GetPenetratableDepth(m, v, d, new Density(7850), Angle.Zero).Inches, 6);

            // Gurney for a cylinder with metal twice the charge: (2 + ½)^-½ = 0.6325 of the Gurney speed.
            var calcs = new PiercingCalcs();
            Assert.Equal(0.63246 * 2400, calcs.GurneyEquation(new Mass(1), new Mass(2), new Speed(2400), PiercingCalcs.GurneyEquationType.Cylindrical).MetresPerSecond, 1);
            // For a sphere the shape term is 3/5: (2 + 0.6)^-½ = 0.62017.
            Assert.Equal(0.62017 * 2400, calcs.GurneyEquation(new Mass(1), new Mass(2), new Speed(2400), PiercingCalcs.GurneyEquationType.Spherical).MetresPerSecond, 1);
            // Coefficient of form for a 1.5 calibre ogive: f = 2.5, 2/f·√((4f - 1)/f) = 1.5179.
            Assert.Equal(1.5179, calcs.CoefficienctOfForm(new Length(0.15), new Length(0.1)), 4);
        }
    }
}
