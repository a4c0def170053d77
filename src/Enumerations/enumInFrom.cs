namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Directions something comes in from, with NA at 0.
/// </summary>
public enum enumInFrom
{
	NA,
	above,
	below,
	left,
	right,
	front,
	back
}
