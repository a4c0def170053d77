/*
 * Glare presets for the bloom runtime; Custom, the last member, has value 9.
 */
namespace SeltaVel.Core.ImageEffects.BloomRuntime
{
	public enum GlareLibType
	{
		CheapLens,
		CrossScreen,
		CrossScreenSpectral,
		SnowCross,
		SnowCrossSpectral,
		SunnyCross,
		SunnyCrossSpectral,
		VerticalSlits,
		HorizontalSlits,
		Custom
	}
}
