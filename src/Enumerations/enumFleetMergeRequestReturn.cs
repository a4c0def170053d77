namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Fleet merge request results; OK is 0 and the rest name a reason for refusal.
/// </summary>
public enum enumFleetMergeRequestReturn
{
	OK,
	TooDistant,
	MixedMovementTypes,
	AllreadyMerged,
	GameStateStoppingIt
}
