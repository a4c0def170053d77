namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Actions a control block can apply, grouped by target in blocks of ten, for example airpump at 1
/// to 3, balloons at 10 and 11, and shields at 80 to 85.
/// </summary>
public enum enumControlBlockAffectType
{
	none,
	airpumpOn,
	airpumpOff,
	airpumpSetTo,
	deployBalloons = 10,
	releaseBalloons,
	hydrofoilSetTo = 20,
	AIMainframeOn = 30,
	AIMainframeOff,
	AIMainframeCombat,
	spawnerSpawn = 40,
	spinblockRotateTo = 50,
	spinblockRotateSpeed,
	spinblockRotateSpeedIfContinuous,
	desiredSpeedAll = 60,
	desiredSpeedWater,
	desiredSpeedAir,
	tractorBeamRelease = 70,
	tractorBeamHold,
	tractorBeamMothershipDock,
	tractorBeamMothershipUndock,
	shieldsOff = 80,
	shieldsDisrupt,
	shieldsReflect,
	shieldLaserAbosrb,
	shieldExcessDrive,
	shieldExternalDriveFactor,
	enemySimulatorActivate = 90,
	enemySimulatorDeactivate,
	aerialAiNominalAltitude = 100,
	aerialAiMinimumAltitude,
	electricEnginesOutput = 110,
	weaponsFire = 120,
	propulsionBlocksDrive = 130,
	ammoProcessorOn = 140,
	ammoProcessorOff,
	pidgpstimulusvalue = 150,
	fuelEngineBatteryCharge = 160,
	fuelEngineMaxRelativeRpm,
	lightIntensity = 170,
	controlStimulusKeyPressAlpha = 180,
	/// <summary>
	/// warpdrivecharge, warpdrivewarp and warpdrivecycle are 190 to 192; heliumpumpOn = 193 carries
	/// straight on, so the helium pump actions take 193 to 195 instead of a decade of their own.
	/// </summary>
	warpdrivecharge = 190,
	warpdrivewarp,
	warpdrivecycle,
	heliumpumpOn = 193,
	heliumpumpOff,
	heliumpumpSetTo,
	boilerBurnSet = 200
}
