namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Mouse rotation axes; MouseXAndY is 0 and the default.
/// </summary>
public enum enumRotationAxes
{
	MouseXAndY,
	MouseX,
	MouseY
}
