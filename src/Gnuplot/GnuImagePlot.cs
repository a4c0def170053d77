/*
 * Shows a GnuImage as an RGB image, first setting an equal axis ratio so the picture keeps its
 * proportions.
 */
namespace SeltaVel.Core.Gnuplot
{
    public class GnuImagePlot : Gnuplotter<GnuImage>
    {
        protected override void DoPlot(GnuImage newPlot)
        {
            gnu.WriteLine("set size ratio -1");
            gnu.WriteLine(string.Format("plot '{0}' binary filetype={1} with rgbimage", newPlot.FileName, newPlot.FileType));
            gnu.Flush();
        }
    }
}
