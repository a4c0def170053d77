namespace SeltaVel.Core.Help;

/// <summary>
/// Clamp or Loop; Clamp is 0 and the default.
/// </summary>
public enum ClampMode
{
	Clamp,
	Loop
}
