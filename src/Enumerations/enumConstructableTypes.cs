namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Constructable kinds, with unknown as the 0 default.
/// </summary>
public enum enumConstructableTypes
{
	unknown,
	vehicle,
	subconstructable
}
