namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Propulsion drive modes; main is 0 and each reverse mode follows its forward mode.
/// </summary>
public enum enumPropulsionDriveModes
{
	main,
	thruster,
	thrusterreverse,
	roll,
	rollreverse
}
