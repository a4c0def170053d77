/*
 * Combines several IData sources into one, deriving its start, end and value at a given x by
 * passing each source's corresponding value, gathered fresh on every access, to an EoMaths helper.
 */
namespace SeltaVel.Core.DataSources
{
    using System.Collections.Generic;
    using System.Linq;
    using Maths;

    public class DataCollection : IData
    {
        public List<IData> Sources { get; private set; }

        public DataCollection()
        {
            Sources = new List<IData>();
        }

        public void AddSource(IData source)
        {
            Sources.Add(source);
        }

        public double xStart => EoMaths.Max(Sources.Select(t => t.xStart).ToArray());

        public double xEnd => EoMaths.Min(Sources.Select(t => t.xEnd).ToArray());


        public double this[double x] => EoMaths.Mul(Sources.Select(t => t[x]).ToArray());
    }
}
