namespace SeltaVel.Core.Gnuplot;

/// <summary>
/// Point types with explicit gaps: Square is 4 and Circle is 6, so 3 and 5 are skipped.
/// </summary>
public enum PointType
{
	None,
	Plus,
	Cross,
	Square = 4,
	Circle = 6
}
