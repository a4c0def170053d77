namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Directions, with unknown at 0 and error at 7 on either side.
/// </summary>
public enum enumDirections
{
	unknown,
	forwards,
	left,
	right,
	backwards,
	up,
	down,
	error
}
