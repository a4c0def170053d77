/*
 * Builds a random fractal heightmap by spectral filtering. Uniform noise fills one quadrant of a
 * zero-padded grid twice the resolution. The grid is Fourier-transformed, circularly shifted,
 * damped by a power law in frequency, and transformed back. The real part of the original quadrant
 * is then rescaled to run from 0 to MaxHeight. The generator is seeded once, so repeated Generate
 * calls on one instance give different maps, while a new instance with the same seed repeats the
 * sequence.
 */
using System;
using SeltaVel.Core.Maths;
using SeltaVel.Core.Maths.ExocortexDSPv1p2;

namespace SeltaVel.Core.RenderingVisualisation
{
    public class FractalHeightmap : HeightmapGeneratorAbstract
    {
        public int Seed { get; private set; }

        public double Thresh { get; set; }

        public double MaxHeight { get; set; }

        public double D { get; set; }

        System.Random _rng;

        /// <summary>
        /// H = 3 - D; with the default D of 2.8 this is 0.2, so the filter exponent H + 1 is 1.2.
        /// </summary>
        public double H { get => 2 - D + 1; }

        public FractalHeightmap(int resolution, int seed) : base(resolution)
        {
            Seed = seed;
            _rng = new System.Random(Seed);
            D = 2.8;
            Thresh = 9.0;
            MaxHeight = 100.0;
        }

        public override void Generate()
        {
            int ARR_RES = Resolution *2;

            Complex[] complex = new Complex[ARR_RES * ARR_RES];

            var Zmin = 1e13;
            var Zmax = -1e10;

            // Only the first Resolution × Resolution block is filled; the rest of the doubled
            // array keeps its default value as padding.
            for (int x = 0; x < Resolution; x++)
            {
                for (int y = 0; y < Resolution; y++)
                {

                    complex[x + ARR_RES * y] = new Complex(_rng.NextDouble(), 0);
                }
            }

            //Matlab 2d fft ==  temp1 = fft2(frac);
            Fourier.FFT2(complex, ARR_RES, ARR_RES, FourierDirection.Forward);

            //temp2 = ifftshift(temp1);
            complex = CircShift.CircShift2D(complex, ARR_RES, ARR_RES, Resolution-1, Resolution-1);


            for (int y = 0; y < ARR_RES; y++)
            {
                for (int x = 0; x < ARR_RES; x++)
                {
                    // With the defaults, x = y = 0 gives 9^1.2 ≈ 14 and x = 3, y = 4 gives 34^1.2
                    // ≈ 69, so higher indices are damped more; Thresh is also reused as the cutoff
                    // below.
                    var L = Math.Pow(x * x + y * y + Thresh, H + 1);

                    complex[x + ARR_RES * y] *= 1.0 / L;

                    if (Math.Abs(complex[x + ARR_RES * y].Re) > Thresh) complex[x + ARR_RES * y] = new Complex(0, 0);
                }
            }

            Fourier.FFT2(complex, ARR_RES, ARR_RES, FourierDirection.Backward);//frac = real(ifft2(temp3));

            for (int x = 0; x < Resolution; x++)
            {
                for (int y = 0; y < Resolution; y++)
                {
                    Heightmap[x, y] = complex[x + ARR_RES * y].Re;


                    Zmin = Math.Min(Zmin, Heightmap[x, y]);
                    Zmax = Math.Max(Zmax, Heightmap[x, y]);
                }
            }

            // Maps Zmin to 0 and Zmax to MaxHeight: Zmin -2, Zmax 3 and MaxHeight 100 give scale
            // 20, so -2 becomes 0 and 3 becomes 100.
            double scale = MaxHeight / (Zmax - Zmin);

            for (int x = 0; x < Resolution; x++)
            {
                for (int y = 0; y < Resolution; y++)
                {
                    Heightmap[x, y] = (Heightmap[x, y] - Zmin) * scale;
                }
            }
        }
    }
}
