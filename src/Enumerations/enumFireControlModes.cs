namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Fire control modes: cannons (0, the default), missiles, torpedos.
/// </summary>
public enum enumFireControlModes
{
	cannons,
	missiles,
	torpedos
}
