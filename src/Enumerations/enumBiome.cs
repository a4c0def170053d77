namespace SeltaVel.Core.Enumerations;

/// <summary>
/// Five biome kinds; water is 0 and so the default.
/// </summary>
public enum enumBiome
{
	water,
	grassland,
	sand,
	snow,
	lava
}
