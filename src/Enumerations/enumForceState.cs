namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Force states; OutOfPlay is 0, so an unset value reads out of play.
/// </summary>
public enum enumForceState
{
	OutOfPlay,
	InPlay,
	Blueprint
}
