/*
 * Resolution of the main threshold pass; Full is the zero default.
 */
namespace SeltaVel.Core.ImageEffects
{
	public enum MainThresholdSizeEnum
	{
		Full,
		Half,
		Quarter
	}
}
