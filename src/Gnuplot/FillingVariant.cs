namespace SeltaVel.Core.Gnuplot;

/// <summary>
/// Fill variants: filled (0), empty, nofilled.
/// </summary>
public enum FillingVariant
{
	filled,
	empty,
	nofilled
}
