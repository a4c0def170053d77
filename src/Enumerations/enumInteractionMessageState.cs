namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Message display progress: notYet, displaying, then displayed.
/// </summary>
public enum enumInteractionMessageState
{
	notYet,
	displaying,
	displayed
}
