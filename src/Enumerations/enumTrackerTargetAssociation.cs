namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Tracker-target association: simple (0, the default) or full.
/// </summary>
public enum enumTrackerTargetAssociation
{
	simple,
	full
}
