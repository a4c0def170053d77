namespace SeltaVel.Core.Gnuplot;

/// <summary>
/// Saves a plot to a PostScript file; show defaults to false.
/// </summary>
public interface IGnuplotter
{
	string SavePlotToPsFile(string filename, bool show = false);
}
