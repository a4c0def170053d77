namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Game types, with mainmenu at 0 as the default.
/// </summary>
public enum enumGameType
{
	mainmenu,
	instance,
	tutorial
}
