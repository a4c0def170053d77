/*
 * Plots GnuLine series in 2D from columns 1 and 2 of each data file. It keeps every GnuLinePlot
 * ever constructed in a static list, so other code can reach the most recent plot and the one
 * before it.
 */
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Core.Gnuplot
{
    public class GnuLinePlot : Gnuplotter<GnuLine>
    {
        /// <summary>
        /// Instances are added in the constructor and never removed here, so each one stays
        /// referenced.
        /// </summary>
        private static readonly List<GnuLinePlot> Plots = new List<GnuLinePlot>();
        public static GnuLinePlot LastPlot
        {
            get { return Plots.LastOrDefault(); }
        }

        public static GnuLinePlot SecondLastPlot
        {
            get
            {
                // Null when fewer than two plots exist. With three plots, it returns the second
                // one created.
                return (Plots.Count < 2) ? null : Plots[Plots.Count - 2];
            }
        }

        public GnuLinePlot()
        {
            Plots.Add(this);
        }



        protected override void DoPlot(GnuLine line)
        {

            // Each variant left as None adds nothing to the command. With Hold set and a series
            // kept, replot adds this line to the existing plot.
            string plotcommand = string.Format("{0} '{1}' using 1:2 title '{2}' with {3} linewidth {4} {5} {6} {7}",
                (AlreadyPlotted && Hold) ? "replot" : "plot",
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
