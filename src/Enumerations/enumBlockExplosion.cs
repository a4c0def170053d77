namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Explosion sizes from none (0) to huge (5).
/// </summary>
public enum enumBlockExplosion
{
	none,
	tiny,
	small,
	medium,
	large,
	huge
}
