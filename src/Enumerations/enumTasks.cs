namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Tasks, with UNKNOWN at 0 as the default.
/// </summary>
public enum enumTasks
{
	UNKNOWN,
	control,
	useweapon,
	repair,
	guard,
	engageintruder
}
