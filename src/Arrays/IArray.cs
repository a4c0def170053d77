/*
 * Describes a 2D grid of T values that can be summed, filled by value or by index, read by integer
 * cell or by real coordinates with interpolation, plotted in 3D against two scales, and copied out
 * as an array.
 */
using System;
using SeltaVel.Core.DataSources.Scales;
using SeltaVel.Core.Gnuplot;

namespace SeltaVel.Core.Arrays
{
    public interface IArray<T>
    {
        int Width { get; }

        int Height { get; }

        double SumFn(Func<T, double> fn);

        double SumFn(Func<T, int, int, double> fn);

        void SetBasedOnCurrentValueFn(Func<T, T> fn);

        void SetBasedOnIndexFn(Func<int, int, T> fn);

        T CentralValue { get; }

        int CentralWidthElement { get; }

        int CentralHeightElement { get; }

        Gnu3dScatterPlotInGrid Plot3d(IScale xScale, IScale yScale);

        /// <summary>
        /// The real-coordinate indexer returns a double, not T.
        /// </summary>
        double this[double x, double y] { get; }

        T this[int x, int y] { get; }

        double Interpolate(double x, double y);

        T[,] CopyCoefficients2D();
    }
}
