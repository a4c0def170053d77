/*
 * Describes one 3D data series for gnuplot: a title, the data file on disk, and style settings
 * that the scatter plotters write into their splot or replot commands. A new series draws as lines
 * of width 1, with no line, dash or point variant set.
 */
using SeltaVel.Core.Gifs.Creator;

namespace SeltaVel.Core.Gnuplot
{
    public class Gnu3dScatter
    {
        public string Name { get; set; }
        public LineStyle Style { get; set; }
        public IDataOnDisk Data { get; set; }
        public double Linewidth { get; set; }
        public LineType LineVariant { get; set; }
        public DashType DashVariant { get; set; }

        public PointType PointVariant { get; set; }

        public Gnu3dScatter(string name, IDataOnDisk data)
        {
            Name = name;
            Data = data;
            Style = LineStyle.lines;
            Linewidth = 1;
            LineVariant = LineType.None;
            DashVariant = DashType.None;
            PointVariant = PointType.None;
        }
    }
}
