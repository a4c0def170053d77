namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Shield types: none at 0, then disrupt, reflect and laserAbsorb.
/// </summary>
public enum enumShieldType
{
	none,
	disrupt,
	reflect,
	laserAbsorb
}
