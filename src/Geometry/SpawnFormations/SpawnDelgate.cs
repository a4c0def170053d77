/*
 * Spawn placement kinds: sea, air with an altitude offset, or centred with altitude.
 */
namespace SeltaVel.Core.Geometry.SpawnFormations;

public enum SpawnDelgate
{
	GenericSea,
	GenericAirWithAltitudeOffset,
	CentredWithAltitude
}
