/*
 * Team auto-assignment styles: AllTogether (0, the default) or IncrementallyIncreasing.
 */
namespace SeltaVel.Core.Enumerations;

public enum TeamAutoAssignType
{
	AllTogether,
	IncrementallyIncreasing
}
