namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Projectile continuation: none, otherside or full.
/// </summary>
public enum enumProjectileContinue
{
	none,
	otherside,
	full
}
