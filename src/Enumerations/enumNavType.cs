namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Navigation types: none at 0, then direct, predicted and proportional.
/// </summary>
public enum enumNavType
{
	none,
	direct,
	predicted,
	proportional
}
