namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Display kinds start at 1, so the default value 0 matches no member.
/// </summary>
public enum enumDisplayType
{
	graphical = 1,
	text
}
