namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Target prioritisation: off (0, the default) or full.
/// </summary>
public enum enumTargetPrioritisation
{
	off,
	full
}
