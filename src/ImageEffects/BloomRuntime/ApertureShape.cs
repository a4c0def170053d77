/*
 * Three aperture shapes for the bloom runtime, implicitly numbered 0 to 2.
 */
namespace SeltaVel.Core.ImageEffects.BloomRuntime
{
	public enum ApertureShape
	{
		Square,
		Hexagon,
		Octagon
	}
}
