/*
 * Star pattern presets for the bloom runtime, implicitly numbered 0 to 4.
 */
namespace SeltaVel.Core.ImageEffects.BloomRuntime
{
	public enum StarLibType
	{
		Cross,
		Cross_Filter,
		Snow_Cross,
		Vertical,
		Sunny_Cross
	}
}
