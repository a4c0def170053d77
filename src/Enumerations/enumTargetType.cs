namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Target kinds; vehicle is 0 and so the default.
/// </summary>
public enum enumTargetType
{
	vehicle,
	structure,
	fortress,
	person,
	monster
}
