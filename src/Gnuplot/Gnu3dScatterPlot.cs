/*
 * Plots a Gnu3dScatter by sending one splot command that reads columns 1, 2 and 3 of its data
 * file. If Hold is set and an earlier series is kept, it sends replot instead, which adds the
 * series.
 */
namespace SeltaVel.Core.Gnuplot
{
    public class Gnu3dScatterPlot : Gnuplotter<Gnu3dScatter>
    {
        protected override void DoPlot(Gnu3dScatter line)
        {

            // Each variant left as None becomes an empty string, so only chosen options are
            // written. For example, LineVariant 2 with the others None gives "linewidth 1
            // linetype 2  ".
            string plotcommand = string.Format("{0} '{1}' using 1:2:3 title '{2}' with {3} linewidth {4} {5} {6} {7}",
             (AlreadyPlotted && Hold) ? "replot" : "splot",
             line.Data.FullPath,
             line.Name,
             line.Style,
             line.Linewidth,
             (line.LineVariant == LineType.None) ? "" : " linetype " + (int)line.LineVariant,
             (line.DashVariant == DashType.None) ? "" : " dashtype " + (int)line.DashVariant,
             (line.PointVariant == PointType.None) ? "" : " pointtype " + (int)line.PointVariant);

            gnu.WriteLine(plotcommand);
            gnu.Flush();
        }
    }
}
