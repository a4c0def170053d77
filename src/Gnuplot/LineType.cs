namespace SeltaVel.Core.Gnuplot;

/// <summary>
/// Line colours: None at 0, then Purple (1) through Black (8).
/// </summary>
public enum LineType
{
	None,
	Purple,
	Green,
	Cyan,
	Orange,
	Yellow,
	Blue,
	Red,
	Black
}
