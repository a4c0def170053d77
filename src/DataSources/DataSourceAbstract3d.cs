/*
 * Base for 3D data sources built on three parallel lists, where point i is (Xs[i], Ys[i], Zs[i]).
 * The lists start empty and subclasses fill them with Add, since the setters are private. The
 * start and end properties read the first and last entries, so they throw on an empty source.
 */
using System.Collections.Generic;

using System.Linq;

namespace SeltaVel.Core.DataSources
{
    public abstract class DataSourceAbstract3d : IDataSource3d, IData3d
    {
        public List<double> Xs { get; private set; }

        public List<double> Ys { get; private set; }
        public List<double> Zs { get; private set; }

        public DataSourceAbstract3d()
        {
            Xs = new List<double>();
            Ys = new List<double>();
            Zs = new List<double>();
        }

        public double xStart
        {
            get { return Xs.First(); }
        }

        public double xEnd
        {
            get { return Xs.Last(); }
        }
        public double yStart
        {
            get { return Ys.First(); }
        }

        public double yEnd
        {
            get { return Ys.Last(); }
        }
    }
}
