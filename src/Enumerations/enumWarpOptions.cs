namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Warp destinations: none at 0, then four targets.
/// </summary>
public enum enumWarpOptions
{
	none,
	teleporter,
	chair,
	force,
	constructable
}
