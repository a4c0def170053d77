namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Spawn point choices; standard is the only member and has value 0.
/// </summary>
public enum enumSpecialFleetSpawnPointChoice
{
	standard
}
