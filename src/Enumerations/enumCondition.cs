namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Partial or final condition; partialCondition is 0 and the default.
/// </summary>
public enum enumCondition
{
	partialCondition,
	finalCondition
}
