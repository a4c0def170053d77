namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Five camera states; firstPerson is 0 and so the default.
/// </summary>
public enum enumCameraState
{
	firstPerson,
	detached,
	fixedOutside,
	positionOrbit,
	unparented
}
