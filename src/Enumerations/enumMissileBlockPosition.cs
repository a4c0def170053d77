namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Missile block positions; unassigned is last at 4, not the default 0.
/// </summary>
public enum enumMissileBlockPosition
{
	front,
	back,
	middle,
	single,
	unassigned
}
