namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Source of an interaction return: none, projectile or block.
/// </summary>
public enum enumInteractionReturnSource
{
	none,
	projectile,
	block
}
