namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Initialisation stages: uninitialised (0), then stage1, then initialised.
/// </summary>
public enum enumConstrutableInitialisationState
{
	uninitialised,
	stage1,
	initialised
}
