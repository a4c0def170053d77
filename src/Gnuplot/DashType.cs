namespace SeltaVel.Core.Gnuplot;

/// <summary>
/// Dash types: None at 0, then Solid through DotDotDash.
/// </summary>
public enum DashType
{
	None,
	Solid,
	Dash,
	Dots,
	DashDot,
	DotDotDash
}
