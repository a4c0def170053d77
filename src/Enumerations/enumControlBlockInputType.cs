namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Inputs that can trigger a control block, starting from none at 0.
/// </summary>
public enum enumControlBlockInputType
{
	none,
	interaction,
	start,
	damaged,
	/// <summary>
	/// Value 4 is unused: damaged is 3 and altitudeLessThan is set to 5, after which each member
	/// counts up by one to anyEnemyBelowAltitude at 44.
	/// </summary>
	altitudeLessThan = 5,
	altitudeGreaterThan,
	timer,
	tripwireOn,
	tripwireOff,
	healthLessThan,
	healthMoreThan,
	speedLessThan,
	speedMoreThan,
	enemyRangeLessThan,
	enemyRangeGreaterThan,
	pitchLessThan,
	pitchGreaterThan,
	timeAfterSpawning,
	missileCloserThan,
	control_yawLeft,
	control_yawRight,
	fuelFractionBelow,
	fuelFractionAbove,
	batteryFractionBelow,
	batteryFractionAbove,
	enemyRangeGreaterThanOrNoEnemy,
	ammoFractionBelow,
	ammoFractionAbove,
	powerFractionBelow,
	powerFractionAbove,
	rollLessThan,
	rollGreaterThan,
	control_rollLeft,
	control_rollRight,
	control_noseUp,
	control_noseDown,
	control_forwards,
	control_backwards,
	heightAboveTerrainAndSeaLessThan,
	heightAboveTerrainAndSeaGreaterThan,
	heightAboveTerrainGreaterThan,
	heightAboveTerrainLessThan,
	anyEnemyAboveAltitude,
	anyEnemyBelowAltitude
}
