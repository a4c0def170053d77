namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Constructable owners; player is 0, so it is the default.
/// </summary>
public enum enumConstructableOwner
{
	player,
	aispawn,
	multiplayerplayer
}
