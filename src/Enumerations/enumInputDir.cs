namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Input direction: none (0), pos or neg.
/// </summary>
public enum enumInputDir
{
	none,
	pos,
	neg
}
