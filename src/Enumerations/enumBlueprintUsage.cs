namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Blueprint usage roles, with None at 0.
/// </summary>
public enum enumBlueprintUsage
{
	None,
	Attack,
	Defend,
	Supply,
	Support,
	Gathering,
	/// <summary>
	/// NumberOfEnums is 6, the count of the members above it; it stays equal to that count only
	/// while it is the last member.
	/// </summary>
	NumberOfEnums
}
