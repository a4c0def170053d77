using System;
using System.Linq;
using SeltaVel.Core.Maths.ExocortexDSPv1p2;
using SeltaVel.Core.MotorMaths;
using SeltaVel.Core.RenderingVisualisation;
using SeltaVel.Core.Units;
using Xunit;

namespace SeltaVel.Core.Tests.Maths
{
    public class SynthesisAndMotorTests
    {
        [Fact]
        public void FractalHeightmapSpansZeroToMaxHeightAndRepeatsForASeed()
        {
            var map = new FractalHeightmap(16, 7) { MaxHeight = 50 };
            map.Generate();
            var heights = map.Heightmap.Cast<double>().ToArray();
            // The rescale maps the lowest point to 0 and the highest to MaxHeight.
            Assert.Equal(0.0, heights.Min(), 9);
            Assert.Equal(50.0, heights.Max(), 9);

            var again = new FractalHeightmap(16, 7) { MaxHeight = 50 };
            again.Generate();
            Assert.Equal(heights, again.Heightmap.Cast<double>().ToArray());
        }

        [Theory]
        [InlineData(8)]
        [InlineData(6)]
        public void ClutterWithAFlatSpectrumGivesBackTheNoise(int size)
        {
            // With Radius 0 the power spectrum is 1 everywhere, so the filter is 1 and the forward
            // and backward transforms return the uniform [0, 1) noise: pedestal + strength · noise.
            var clutter = new ItakuraClutter { Radius = 0, PedestalLevel = 100, ClutterStrength = 100 };
            double[,] image = clutter.GenerateBackground(size, size);
            var values = image.Cast<double>().ToArray();
            Assert.All(values, v => Assert.InRange(v, 100 - 1e-9, 200 + 1e-9));
            Assert.True(values.Distinct().Count() > size);
        }

        [Fact]
        public void ClutterIsNoiseShapedByThePowerSpectrum()
        {
            // Divided by the power spectrum (1 + (2πRk)²)^-1.5, the clutter's power is as flat as
            // the white noise it came from: the same on average at low and at high |k|.
            const int size = 64;
            var clutter = new ItakuraClutter { Radius = 1, PedestalLevel = 0, ClutterStrength = 1 };
            double[,] image = clutter.GenerateBackground(size, size);
            var spectrum = new Complex[size * size];
            for (int x = 0; x < size; x++)
                for (int y = 0; y < size; y++)
                    spectrum[x + size * y] = new Complex(image[x, y], 0);
            Fourier.FFT2(spectrum, size, size, FourierDirection.Forward);

            var f = clutter.FFTSampleRamp(size);
            double low = 0, high = 0;
            int lows = 0, highs = 0;
            for (int x = 0; x < size; x++)
                for (int y = 0; y < size; y++)
                {
                    double k = Math.Sqrt(f[x] * f[x] + f[y] * f[y]);
                    Complex c = spectrum[x + size * y];
                    double whitened = (c.Re * c.Re + c.Im * c.Im) * Math.Pow(1 + Math.Pow(2 * Math.PI * k, 2), 1.5);
                    if (k > 0 && k < 0.2) { low += whitened; lows++; }
                    else if (k > 0.4) { high += whitened; highs++; }
                }
            Assert.InRange(high / highs / (low / lows), 0.6, 1.6);
        }

        [Fact]
        public void ClutterSampleRampListsFrequenciesInTransformOrder()
        {
            var clutter = new ItakuraClutter();
            Assert.Equal(new[] { 0, 0.25, -0.5, -0.25 }, clutter.FFTSampleRamp(4));
            Assert.Equal(new[] { 0, 0.2, 0.4, -0.4, -0.2 }, clutter.FFTSampleRamp(5));
        }

        [Fact]
        public void MotorSizingFollowsTorqueBalance()
        {
            // 10 rad/s² on 2 kg·m² with 5 N·m of breakaway: 25 N·m at stall.
            var inertia = new MomentOfInertia(2, MomentOfInertiaUnit.KgMSquared);
            Torque stall = MotorCalcs.StallTorque(new AngularAcceleration(10, AngularAccelerationUnit.RadPerSecondPerSecond), inertia, new Torque(5, TorqueUnit.NewtonMetres));
            Assert.Equal(25, stall.NewtonMetres, 9);
            // 25 N·m over √100 W = 2.5 N·m/√W; over 5 A = 5 N·m/A.
            Assert.Equal(2.5, MotorCalcs.MotorConstant(stall, new Power(100, PowerUnit.Watts)).NmPerSqrtWatts, 9);
            MotorTorqueConstant kt = MotorCalcs.MotorTorqueConstant(stall, new Current(5, CurrentUnit.Amp));
            Assert.Equal(5, kt.NmPerAmp, 9);

            // 4 A through 5 N·m/A less 5% loss is 19 N·m, which turns 2 kg·m² at 9.5 rad/s².
            Torque couple = MotorCalcs.CoupleTorque(kt, new Current(4, CurrentUnit.Amp), 5);
            Assert.Equal(19, couple.NewtonMetres, 9);
            Assert.Equal(9.5, MotorCalcs.AngularAcceleration(couple, inertia).RadPerSecondPerSecond, 9);
            Assert.Equal(10, MotorCalcs.AngularAcceleration(kt, new Current(4, CurrentUnit.Amp), inertia).RadPerSecondPerSecond, 9);
            Assert.Equal(20, MotorCalcs.CoupleTorque(new AngularAcceleration(10, AngularAccelerationUnit.RadPerSecondPerSecond), inertia).NewtonMetres, 9);
        }
    }
}
