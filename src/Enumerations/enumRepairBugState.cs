namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Repair bug states, with noPath at 0 and so the default.
/// </summary>
public enum enumRepairBugState
{
	noPath,
	waitingForPath,
	movingToDamage,
	repairing,
	movingHome
}
