namespace SeltaVel.Core.Handy.Collisions;

/// <summary>
/// Avoidance directions; Up is 0 and the default.
/// </summary>
public enum AvoidDirection
{
	Up,
	Down,
	Left,
	Right
}
