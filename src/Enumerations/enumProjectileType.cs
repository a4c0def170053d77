namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Projectile types, with NA at 0.
/// </summary>
public enum enumProjectileType
{
	NA,
	cannonball,
	missile,
	bullet,
	harpoon
}
