namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Targets a control block can affect, numbered one after another from none (0) to boiler (22), not
/// in the decades of enumControlBlockAffectType.
/// </summary>
public enum enumControlBlockAffectedType
{
	none,
	airpump,
	balloondeployer,
	hydrofoil,
	aimainframe,
	spawner,
	spinblock,
	desiredSpeed,
	tractorBeam,
	shields,
	enemySimulator,
	aerialAi,
	electricEngines,
	weapons,
	propulsionBlocks,
	ammoprocessor,
	pidgp,
	fuelengine,
	lights,
	control,
	warpdrive,
	heliumpump,
	boiler
}
