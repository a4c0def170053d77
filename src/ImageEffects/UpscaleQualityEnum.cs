/*
 * Two upscale quality modes for image effects; Realistic is the zero default.
 */
namespace SeltaVel.Core.ImageEffects
{
	public enum UpscaleQualityEnum
	{
		Realistic,
		Natural
	}
}
