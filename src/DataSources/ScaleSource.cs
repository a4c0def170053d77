/*
 * Turns a scale into a data source: each scale value becomes an X, and its Y is either the
 * function evaluated at that X or 0.
 */
using System;
using SeltaVel.Core.DataSources.Scales;

namespace SeltaVel.Core.DataSources
{
    /// <summary>
    /// A data source that is defined by some other data
    /// </summary>
    public class ScaleSource : DataSourceAbstract
    {
        public ScaleSource(IScale x, Func<double,double> xGety)
        {
            for (int i = 0; i < x.Xs.Length; i++)
            {
                Xs.Add(x.Xs[i]);
                Ys.Add(xGety.Invoke(Xs[i]));
            }
        }

        public ScaleSource(IScale x)
        {
            for (int i = 0; i < x.Xs.Length; i++)
            {
                Xs.Add(x.Xs[i]);
                Ys.Add(0);
            }
        }
    }
}
