namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Projectile mesh types, with unset at 0 as the default.
/// </summary>
public enum enumProjectileMeshType
{
	unset,
	bullet,
	cannonshell,
	cannonball,
	autocannonshell
}
