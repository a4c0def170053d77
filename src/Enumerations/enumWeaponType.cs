namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Weapon kinds; cannon is 0 and fireControlComputer is 6.
/// </summary>
public enum enumWeaponType
{
	cannon,
	missile,
	laser,
	harpoon,
	turret,
	missilecontrol,
	fireControlComputer
}
