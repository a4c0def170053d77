/*
 * Holds sampled X and Y lists and answers lookups at any x through a lazily built interpolation,
 * with an inverse one for looking up X by Y; it also offers normalising, plotting and the Y
 * extremes.
 */
namespace SeltaVel.Core.DataSources
{
    using System.Collections.Generic;
    using System.Linq;
    using Gnuplot;
    using Maths;
    using DataSaving;

    public abstract class DataSourceAbstract : IDataSource, IData
    {
        public List<double> Xs { get; private set; }

        public List<double> Ys { get; private set; }

        /// <summary>
        /// First and Last throw on an empty Xs, so the range is only available once samples have
        /// been added.
        /// </summary>
        public double xStart => Xs.First();

        public double xEnd => Xs.Last();

        public DataSourceAbstract()
        {
            Xs = new List<double>();
            Ys = new List<double>();
        }

        public double this[double x] => Interpolator[x];

        private Interpolation _interpolator = null;

        /// <summary>
        /// Built once, from array copies of Xs and Ys, on first use; samples added afterwards do
        /// not reach an interpolator that already exists.
        /// </summary>
        public Interpolation Interpolator =>
            _interpolator ?? (_interpolator = new Interpolation(Xs.ToArray(), Ys.ToArray()));

        private Interpolation _interpolatorInverse = null;

        public Interpolation InterpolatorInverse => _interpolatorInverse ??
                                                    (_interpolatorInverse =
                                                     new Interpolation(Ys.ToArray(), Xs.ToArray()));

        public IDataSource Normalised()
        {
            // Each Y is divided by the largest Y, so Ys of 1 and 4 become 0.25 and 1.
            var max = Ys.Max();
            return new ExpressedData(Xs.ToArray(), Ys.Select(t => t / max).ToArray());
        }

        public void Plot()
        {
            var g = new GnuLinePlot();

            var data = new DataSaver("Viewing datasource").Save(this, "X", "Y");

            g.SetGrid();
            g.Plot(new GnuLine("Visualised Data", data));
        }

        public double MinY()
        {
            return Ys.Min();
        }

        public double MaxY()
        {
            return Ys.Max();
        }
    }
}
