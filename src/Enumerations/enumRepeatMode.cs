namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Repeat modes: once (0), untilNextMessage or untilISaySo.
/// </summary>
public enum enumRepeatMode
{
	once,
	untilNextMessage,
	untilISaySo
}
