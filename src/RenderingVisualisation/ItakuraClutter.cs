/*
 * Generates a 2D clutter background with a chosen spatial spectrum. Uniform noise is
 * Fourier-transformed, and each coefficient is scaled by the square root of a normalised power
 * spectrum. The result is transformed back, and its real part is offset by PedestalLevel and
 * scaled by ClutterStrength. Each call creates a new unseeded Random, so each call returns a
 * different image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.DataSources.Scales;
using SeltaVel.Core.Maths.ExocortexDSPv1p2;

namespace SeltaVel.Core.RenderingVisualisation
{
    public class ItakuraClutter
    {
        public double Radius { get; set; }
        public double PedestalLevel { get; set; }
        public double ClutterStrength { get; set; }

        public ItakuraClutter()
        {
            Radius = 1.0;
            PedestalLevel = 100.0;
            ClutterStrength = 100.0;
        }

        double PowerSpec(double k)
        {
            // (1 + (2πRk)²)^(-3/2): equals 1 at k = 0 and falls with frequency, faster for a
            // larger Radius.
            return Math.Pow(1.0 + Math.Pow(2.0 * Math.PI * Radius * k, 2.0), -1.0 / 2.0 * (2.0 + 1.0));
        }

        public double[,] GenerateBackground(int width, int height)
        {
            var fx = FFTSampleRamp(width);
            var fy = FFTSampleRamp(height);

            var H = new double[width * height];

            double bmean = 0.0;

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    // H uses the same x + width·y layout as y0, so the elementwise multiply after
                    // the forward FFT pairs each coefficient with its own radial frequency.
                    H[x + width * y] = PowerSpec(Math.Sqrt((fx[x] * fx[x]) + (fy[y] * fy[y])));

                    bmean += H[x + width * y];
                }
            }

            bmean /= (width * height);

            var rnd0 = new Random();

            var y0 = new Complex[width * height];

            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    // Dividing by the mean power before taking the root makes the mean squared
                    // gain of the filter 1, so ClutterStrength alone sets the output scale.
                    H[x + width * y] = Math.Sqrt(H[x + width * y] / bmean);
                    y0[x + width * y] = new Complex(rnd0.NextDouble(), 0.0);
                }
            }

            Fourier.FFT2(y0, width, height, FourierDirection.Forward);

            // Each coefficient, real and imaginary part alike, is scaled by the filter.
            for (int i = 0; i < width * height; i++) y0[i] = y0[i] * H[i];

            Fourier.FFT2(y0, width, height, FourierDirection.Backward);

            var imageMatrix = new double[width,height];
            for (int x = 0; x < width; x++)

                for (int y = 0; y < height; y++)
                    imageMatrix[x, y] = PedestalLevel + y0[x + width * y].Re * ClutterStrength;

            return imageMatrix;
        }
        /// <summary>
        /// Returns frequencies in DFT order, non-negative steps first and negative ones after, each
        /// divided by dim. For dim 4 the bounds are 0..1 and -2..-1; for dim 5 they are 0..2 and
        /// -2..-1.
        /// </summary>
        public List<double> FFTSampleRamp(int dim)
        {
            int df;
            int dbot;

            if (dim % 2 == 0)
            {
                df = dim / 2 - 1;
                dbot = -dim / 2;
            }
            else
            {
                df = (dim - 1) / 2;
                dbot = -df;
            }

            var fx1 = new LinScale(0, df).Xs.Select(t => t / dim).ToList();
            var fx2 = new LinScale(dbot, -1).Xs.Select(t => t / dim).ToList();

            fx1.AddRange(fx2);

            return fx1;
        }
    }
}
