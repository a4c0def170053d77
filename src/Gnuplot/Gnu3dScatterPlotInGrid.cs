/*
 * Plots a Gnu3dScatter as a surface. Before each series it sends set dgrid3d, so gnuplot fits the
 * scattered points onto an xDivisions by yDivisions grid, and set hidden3d, so hidden parts are
 * not drawn. Replot adds to the kept series when Hold is set and one is already plotted.
 */
namespace SeltaVel.Core.Gnuplot
{
    public class Gnu3dScatterPlotInGrid : Gnuplotter<Gnu3dScatter>
    {
        /// <summary>
        /// The grid size is read on every plot, so a change takes effect from the next Plot call.
        /// </summary>
        public int xDivisions = 30;
        public int yDivisions = 30;


        protected override void DoPlot(Gnu3dScatter line)
        {
            gnu.WriteLine(string.Format("set dgrid3d {0},{1}", xDivisions, yDivisions));
            gnu.WriteLine("set hidden3d");

            // Linetype and dashtype are written only when LineVariant is above None. The dashtype
            // is then the integer value of DashVariant, whatever that value is.
            if (line.LineVariant > LineType.None)
            {
                if (AlreadyPlotted && Hold)
                    gnu.WriteLine("replot '{0}' using 1:2:3 title '{1}' with {2} linewidth {3} linetype {4} dashtype {5}", line.Data.FullPath, line.Name, line.Style, line.Linewidth, (int)line.LineVariant, (int)line.DashVariant);
                else
                    gnu.WriteLine("splot '{0}' using 1:2:3 title '{1}' with {2} linewidth {3}  linetype {4} dashtype {5}", line.Data.FullPath, line.Name, line.Style, line.Linewidth, (int)line.LineVariant, (int)line.DashVariant);
            }
            else
            {
                if (AlreadyPlotted && Hold)
                    gnu.WriteLine("replot '{0}' using 1:2:3 title '{1}' with {2} linewidth {3} ", line.Data.FullPath, line.Name, line.Style, line.Linewidth);
                else
                    gnu.WriteLine("splot '{0}' using 1:2:3 title '{1}' with {2} linewidth {3}", line.Data.FullPath, line.Name, line.Style, line.Linewidth);
            }

            gnu.Flush();


        }
    }
}
