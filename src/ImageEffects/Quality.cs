namespace SeltaVel.Core.ImageEffects
{
	/// <summary>
	/// Mobile uses an optimized version with less taps. Not much visual differences on very high-res though.
	/// </summary>
	public enum Quality
	{
		/// <summary>
		/// Mobile is the first member, so a default-initialised field picks the reduced-tap path.
		/// </summary>
		Mobile,
		Standard
	}
}
