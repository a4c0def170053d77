namespace SeltaVel.Core.Enumerations;

/// <summary>
/// State types, from none at 0 up to number at 5.
/// </summary>
public enum enumStateType
{
	none,
	vehicle,
	player,
	flyingPlayer,
	projectile,
	number
}
