/*
 * Wraps a function of x as a data source. The indexer evaluates fn on demand for any x, not only
 * between xStart and xEnd, and fn can be swapped afterwards.
 */
using System;

namespace SeltaVel.Core.DataSources
{
    public class EquatableSource : IData
    {
        public double xStart { get; private set; }
        public double xEnd { get; private set; }
        public Func<double,double> fn;
        public double this[double x] { get { return fn.Invoke(x); } }

        public EquatableSource(Func<double,double> fn, double xStart, double xEnd)
        {
            this.fn = fn;

            this.xStart = xStart;
            this.xEnd = xEnd;
        }

    }
}
