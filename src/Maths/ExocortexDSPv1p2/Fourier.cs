/*
 * FFT2 transforms each row through a scratch buffer, then each column, and writes every result
 * back into the caller's array. Each one-dimensional pass goes through FFT. FFT leaves lengths 0
 * and 1 unchanged, sends power-of-two lengths to Radix2 and any other length to the O(n²) sum in
 * Direct, and applies the 1/n scale for Backward afterwards. Radix2 and Direct take the exponent's
 * sign as -1 or +1 and leave their result in the array they were given.
 */
using System;

namespace SeltaVel.Core.Maths.ExocortexDSPv1p2
{
    /// <summary>
    /// Discrete Fourier transforms in place: Forward uses exp(-2πi·jk/n) and Backward uses
    /// exp(+2πi·jk/n) divided by n, so a Forward then Backward pair returns the input.
    /// </summary>
    public static class Fourier
    {
        /// <summary>
        /// Two-dimensional transform of data laid out with x varying fastest: element (x, y) is
        /// data[x + xLength * y]. Any lengths are accepted; powers of two take the fast path.
        /// </summary>
        public static void FFT2(Complex[] data, int xLength, int yLength, FourierDirection direction)
        {
            // A longer array is accepted, and elements past xLength * yLength are left as they
            // are.
            if (data.Length < xLength * yLength)
                throw new ArgumentException("data holds fewer than xLength * yLength elements");

            var row = new Complex[xLength];
            for (int y = 0; y < yLength; y++)
            {
                Array.Copy(data, xLength * y, row, 0, xLength);
                FFT(row, direction);
                Array.Copy(row, 0, data, xLength * y, xLength);
            }

            var column = new Complex[yLength];
            for (int x = 0; x < xLength; x++)
            {
                for (int y = 0; y < yLength; y++) column[y] = data[x + xLength * y];
                FFT(column, direction);
                for (int y = 0; y < yLength; y++) data[x + xLength * y] = column[y];
            }
        }

        private static void FFT(Complex[] data, FourierDirection direction)
        {
            int n = data.Length;
            if (n < 2) return;

            double sign = direction == FourierDirection.Forward ? -1 : 1;

            // True only for powers of two: 8 & 7 is 0, but 6 & 5 is 4.
            if ((n & (n - 1)) == 0)
                Radix2(data, sign);
            else
                Direct(data, sign);

            if (direction == FourierDirection.Backward)
                for (int i = 0; i < n; i++) data[i] = data[i] * (1.0 / n);
        }

        /// <summary>
        /// Iterative Cooley-Tukey: bit-reversal reordering, then butterflies of doubling span.
        /// </summary>
        private static void Radix2(Complex[] data, double sign)
        {
            int n = data.Length;
            // j tracks i with its bits reversed, built by adding n/2 in mirrored order: for n = 8,
            // i = 3 (011) gives j = 6 (110). Swapping only when i < j swaps each pair once.
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1) j ^= bit;
                j |= bit;
                if (i < j)
                {
                    var t = data[i];
                    data[i] = data[j];
                    data[j] = t;
                }
            }

            for (int span = 2; span <= n; span <<= 1)
            {
                // For span 2 this is ±π and only k = 0 runs, so the first pass is plain sums and
                // differences.
                double angle = sign * 2 * Math.PI / span;
                for (int start = 0; start < n; start += span)
                {
                    for (int k = 0; k < span / 2; k++)
                    {
                        double wr = Math.Cos(angle * k), wi = Math.Sin(angle * k);
                        var u = data[start + k];
                        var v = data[start + k + span / 2];
                        double vr = v.Re * wr - v.Im * wi;
                        double vi = v.Re * wi + v.Im * wr;
                        data[start + k] = new Complex(u.Re + vr, u.Im + vi);
                        data[start + k + span / 2] = new Complex(u.Re - vr, u.Im - vi);
                    }
                }
            }
        }

        private static void Direct(Complex[] data, double sign)
        {
            int n = data.Length;
            var result = new Complex[n];
            for (int k = 0; k < n; k++)
            {
                double re = 0, im = 0;
                for (int j = 0; j < n; j++)
                {
                    // j * k is taken in long and reduced modulo n, so it cannot overflow and the
                    // angle stays within one turn.
                    double angle = sign * 2 * Math.PI * ((long) j * k % n) / n;
                    double c = Math.Cos(angle), s = Math.Sin(angle);
                    re += data[j].Re * c - data[j].Im * s;
                    im += data[j].Re * s + data[j].Im * c;
                }
                result[k] = new Complex(re, im);
            }
            // Each output needs every input, so the sums go to a separate buffer until all of them
            // are done.
            Array.Copy(result, data, n);
        }
    }
}
