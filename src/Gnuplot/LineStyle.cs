namespace SeltaVel.Core.Gnuplot;

/// <summary>
/// Gnuplot line styles: linespoint, lines, point.
/// </summary>
public enum LineStyle
{
	linespoint,
	lines,
	point
}
