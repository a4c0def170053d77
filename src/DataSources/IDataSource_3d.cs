/*
 * IDataSource adds sample lists, forward and inverse interpolators, normalisation, and y minimum
 * and maximum to IData. IDataSource3d adds x, y and z sample lists to IData3d.
 */
using System.Collections.Generic;
using SeltaVel.Core.Maths;

namespace SeltaVel.Core.DataSources
{
    public interface IDataSource : IData
    {
        List<double> Xs { get; }

        List<double> Ys { get; }

        Interpolation Interpolator { get; }

        Interpolation InterpolatorInverse { get; }

        IDataSource Normalised();
        double       MinY();
        double       MaxY();
    }

    public interface IDataSource3d : IData3d
    {
        List<double> Xs { get; }

        List<double> Ys { get; }
        List<double> Zs { get; }
    }
}
