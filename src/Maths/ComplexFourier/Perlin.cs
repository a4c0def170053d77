using System;

namespace SeltaVel.Core.Maths.ComplexFourier
{
    /// <summary>
    /// Three-dimensional gradient noise on a unit lattice: zero at every integer point, smooth in
    /// between and roughly within -1..1. The lattice hash is a fixed shuffle, so every instance
    /// gives the same values.
    /// </summary>
    public class Perlin
    {
        private readonly int[] _p = new int[512];

        public Perlin()
        {
            var rng = new Random(0);
            var perm = new int[256];
            for (int i = 0; i < 256; i++) perm[i] = i;
            for (int i = 255; i > 0; i--)
            {
                int j = rng.Next(i + 1);
                int t = perm[i];
                perm[i] = perm[j];
                perm[j] = t;
            }
            for (int i = 0; i < 512; i++) _p[i] = perm[i & 255];
        }

        public float Noise(float x, float y, float z)
        {
            int xi = (int) Math.Floor(x), yi = (int) Math.Floor(y), zi = (int) Math.Floor(z);
            float fx = x - xi, fy = y - yi, fz = z - zi;
            xi &= 255;
            yi &= 255;
            zi &= 255;

            float u = Fade(fx), v = Fade(fy), w = Fade(fz);

            int a = _p[xi] + yi, aa = _p[a] + zi, ab = _p[a + 1] + zi;
            int b = _p[xi + 1] + yi, ba = _p[b] + zi, bb = _p[b + 1] + zi;

            return Lerp(w,
                Lerp(v,
                    Lerp(u, Grad(_p[aa], fx, fy, fz), Grad(_p[ba], fx - 1, fy, fz)),
                    Lerp(u, Grad(_p[ab], fx, fy - 1, fz), Grad(_p[bb], fx - 1, fy - 1, fz))),
                Lerp(v,
                    Lerp(u, Grad(_p[aa + 1], fx, fy, fz - 1), Grad(_p[ba + 1], fx - 1, fy, fz - 1)),
                    Lerp(u, Grad(_p[ab + 1], fx, fy - 1, fz - 1), Grad(_p[bb + 1], fx - 1, fy - 1, fz - 1))));
        }

        /// <summary>
        /// 6t^5 - 15t^4 + 10t^3: 0 at 0, 1 at 1, with zero slope and curvature at both ends.
        /// </summary>
        private static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);

        private static float Lerp(float t, float a, float b) => a + t * (b - a);

        /// <summary>
        /// Dot product of the offset with one of twelve edge-midpoint directions picked by the hash.
        /// </summary>
        private static float Grad(int hash, float x, float y, float z)
        {
            int h = hash & 15;
            float u = h < 8 ? x : y;
            float v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
            return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
        }
    }
}
