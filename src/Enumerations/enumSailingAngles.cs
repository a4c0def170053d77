namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Sailing angles in order: run, broadReach, reach, beat (0 to 3).
/// </summary>
public enum enumSailingAngles
{
	run,
	broadReach,
	reach,
	beat
}
