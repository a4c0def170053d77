/*
 * Builds a two-column data source from paired 1D arrays, from single-row or single-column 2D
 * arrays, from scaled copies, or from Y values alone with their indices as X. Mismatched counts
 * throw ArithmeticException.
 */
using System;
using SeltaVel.Core.DataSources.Scales;

namespace SeltaVel.Core.DataSources
{
    public class ExpressedData : DataSourceAbstract
    {
        public ExpressedData(double[] xs, double[] ys)
        {
            Xs.AddRange(xs);
            Ys.AddRange(ys);

            // The lists are filled before this check, but the throw means the half-filled object
            // is never handed back.
            if (xs.Length != ys.Length)
            {
                throw new ArithmeticException(
                    $"There are {xs.Length} Xs and {ys.Length} Ys. There should be the same number of both"
                );
            }
        }

        public ExpressedData(double[,] xs, double[,] ys)
        {
            // A column (n×1) is read down its rows and a row (1×n) across its columns. A 1×1 array
            // takes the column branch, and anything larger in both dimensions throws.
            if (xs.GetLength(1) == 1)
            {
                for (int i = 0; i < xs.GetLength(0); i++)
                {
                    Xs.Add(xs[i, 0]);
                }
            }
            else if (xs.GetLength(0) == 1)
            {
                for (int i = 0; i < xs.GetLength(1); i++)
                {
                    Xs.Add(xs[0, i]);
                }
            }
            else
            {
                throw new ArithmeticException("X Must have a dimension of 1");
            }

            if (ys.GetLength(1) == 1)
            {
                for (int i = 0; i < ys.GetLength(0); i++)
                {
                    Ys.Add(ys[i, 0]);
                }
            }
            else if (ys.GetLength(0) == 1)
            {
                for (int i = 0; i < ys.GetLength(1); i++)
                {
                    Ys.Add(ys[0, i]);
                }
            }
            else
            {
                throw new ArithmeticException("Y Must have a dimension of 1");
            }

            // Length on a 2D array is its total element count, so a 3×1 X column matches a 1×3 Y
            // row.
            if (xs.Length != ys.Length)
            {
                throw new ArithmeticException(
                    $"There are {xs.Length} Xs and {ys.Length} Ys. There should be the same number of both"
                );
            }
        }

        public ExpressedData(double[] xs, double[] ys, double scaleFactorX, double scaleFactorY)
            : this(xs, ys)
        {
            // The chained constructor has already copied and checked the arrays. Each pair is then
            // multiplied, e.g. x 2 with scaleFactorX 10 becomes 20.
            for (int i = 0; i < Xs.Count; i++)
            {
                Xs[i] *= scaleFactorX;
                Ys[i] *= scaleFactorY;
            }
        }

        public ExpressedData(double[] ys)
        {
            // The int LinScale overload yields 0, 1, …, ys.Length−1, so three Y values get X = 0,
            // 1, 2.
            Xs.AddRange(new LinScale(0, ys.Length-1).Xs);
            Ys.AddRange(ys);
        }
    }

   
}
