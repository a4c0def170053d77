/*
 * Units a resource quantity can be given in, from Kg to square_meters.
 */
namespace SeltaVel.Core.Enumerations;

public enum ResourceUnit
{
	Kg,
	meter,
	unit,
	litre,
	cubic_meters,
	square_meters
}
