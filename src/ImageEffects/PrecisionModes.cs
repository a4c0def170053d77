/*
 * Two precision levels for image effects; Low is the zero default.
 */
namespace SeltaVel.Core.ImageEffects
{
	public enum PrecisionModes
	{
		Low,
		High
	}
}
