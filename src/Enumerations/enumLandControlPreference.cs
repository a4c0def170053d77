namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Land control preferences; withWater is 0 and so the default.
/// </summary>
public enum enumLandControlPreference
{
	withWater,
	withAir,
	withAirAndWater,
	withNothing
}
