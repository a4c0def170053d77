namespace SeltaVel.Core.Timing
{
    /// <summary>
    /// Current is the first member and the default selection.
    /// </summary>
    public enum SectorSelection
    {
        /// <summary>
        /// The current sector to the unit you querying with
        /// </summary>
        Current,
        /// <summary>
        /// The background sector for the units sector
        /// </summary>
        Background
    }
}
