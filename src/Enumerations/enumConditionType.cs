namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Condition kinds: none at 0, followed by nine specific checks.
/// </summary>
public enum enumConditionType
{
	none,
	playerdead,
	elapsedtime,
	forcehealthbelow,
	noheartstone,
	captureforce,
	markerReached,
	pumpedVolumeAbove,
	enginePowerAbove,
	laserPowerAbove
}
