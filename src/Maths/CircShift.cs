/*
 * Cyclically shifts 2D grids, 3D stacks of 2D slices and flat row-major buffers. Output element
 * (i, j) is read from input element (i + shift, j + shift), wrapped by the array size. FFTShift is
 * the same operation with each shift fixed at half its dimension, rounded down.
 */
using System;

namespace SeltaVel.Core.Maths
{
    public static class CircShift
    {

        public static double[,] FFTShift(double[,] I)
        {
            var n = I.GetLength(0);
            var m = I.GetLength(1);

            // With k = n/2 rounded down, out[0] = I[k]. For n = 4 that is I[2], and for n = 5 it
            // is also I[2], so the element at half the length moves to index 0.
            int k = (int)Math.Floor(n / 2.0);
            int L = (int)Math.Floor(m / 2.0);
            var retArr = new double[n, m];
            for (var i = 0; i < n; i++)
                for (var j = 0; j < m; j++)
                    retArr[i, j] = I[(i + k) % n, (j + L) % m];
            return retArr;
        }



        /// <summary>
        /// i + xShift and j + yShift must stay non-negative. The % operator keeps the sign of a
        /// negative sum, so such an index would fall outside the array.
        /// </summary>
        public static T[,] CircularShift<T>(T[,] I, int xShift, int yShift)
        {
            var n = I.GetLength(0);
            var m = I.GetLength(1);
            var retArr = new T[n,m];

            for (var i = 0; i < n; i++)
                for (var j = 0; j < m; j++)
                    retArr[i, j] =  I[(i + xShift) % n, (j + yShift) % m];
            return retArr;
        }


        public static T[,,] CircularShift<T>(T[,,] I, int xShift, int yShift)
        {
            var n = I.GetLength(0);
            var m = I.GetLength(1);
            var retArr = new T[n, m , I.GetLength(2)];

            // Every slice along the third dimension gets the same 2D shift.
            for (var z = 0; z < I.GetLength(2); z++)
            {
                for (var i = 0; i < n; i++)
                    for (var j = 0; j < m; j++)
                        retArr[i, j, z] = I[(i + xShift) % n, (j + yShift) % m, z];                
            }
            return retArr;
        }


        /// <summary>
        /// Shift on a flat array of rows w long, using stride w for both reads and writes.
        /// </summary>
        public static T[] CircShift2D<T>(T[] I, int w, int h, int xShift, int yShift)
        {
            var retArr = new T[w * h];
            for (var i = 0; i < w; i++)
            {
                for (var j = 0; j < h; j++)
                {
                    var yPos = (i + xShift) % w;
                    var xPos = (j + yShift) % h;

                    retArr[i + w * j] = I[yPos + w * xPos];
                }
            }
            return retArr;
        }


    }
}
