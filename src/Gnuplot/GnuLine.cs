/*
 * Describes one 2D data series for GnuLinePlot: its title, data file and style. It has the same
 * defaults as Gnu3dScatter.
 */
using SeltaVel.Core.Gifs.Creator;

namespace SeltaVel.Core.Gnuplot
{
    public class GnuLine
    {
        public string Name { get; set; }
        public LineStyle Style { get; set; }
        public IDataOnDisk Data { get; set; }
        public double Linewidth { get; set; }
        public LineType LineVariant { get; set; }
        public DashType DashVariant { get; set; }
        public PointType PointVariant { get; set; }


        public GnuLine(string name, IDataOnDisk data)
        {
            Name = name;
            // These replacements turn @, ² and µ into gnuplot enhanced-text markup, so the legend
            // title shows the intended characters instead of treating them as markup.
            Name = Name.Replace("@", "\\@");
            Name = Name.Replace("²", "^2");
            Name = Name.Replace("µ", "{/Symbol m}");

            Data = data;
            Style = LineStyle.lines;
            Linewidth = 1;
            LineVariant = LineType.None;
            DashVariant = DashType.None;
            PointVariant = PointType.None;
        }

        /// <summary>
        /// Uses the data's file name as the title, with the same replacements applied.
        /// </summary>
        public GnuLine(IDataOnDisk data)
            : this(data.Filename, data)
        { }



    }
}
