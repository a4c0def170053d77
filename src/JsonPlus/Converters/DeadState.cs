namespace SeltaVel.Core.JsonPlus.Converters
{
    /// <summary>
    /// Backed by byte, so the value occupies a single byte wherever it is stored.
    /// </summary>
    public enum DeadState : byte
    {
        /// <summary>
        /// Alive is pinned to zero so a default or cleared value reads as alive; DeadPartialCost is
        /// 1 and DeadFullCost is 2.
        /// </summary>
        Alive = 0,
        /// <summary>
        /// A priori decides whether to give a partial cost adjustment for a dead block based upon the different between its cost and its pristine cost
        /// </summary>
        DeadPartialCost,
        DeadFullCost,
    }
}
