/*
 * Picks an image effect stage for on-screen debugging; None is the zero default.
 */
namespace SeltaVel.Core.ImageEffects
{
	public enum DebugToScreenEnum
	{
		None,
		Bloom,
		MainThreshold,
		FeaturesThreshold,
		TemporalFilter,
		BokehFilter,
		LensFlare,
		LensGlare,
		LensDirt,
		LensStarburst
	}
}
