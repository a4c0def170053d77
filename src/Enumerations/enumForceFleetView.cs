namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Two views: force (0, the default) or fleet.
/// </summary>
public enum enumForceFleetView
{
	force,
	fleet
}
