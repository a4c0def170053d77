namespace SeltaVel.Core.Threading.Pools
{
    /// <summary>
    /// NotJoinedThenJoin returns whether this call was the one that joined.
    /// </summary>
    public interface IJoinedLatch
    {
        /// <summary>
        /// If not already joined, join. Used by job thread to determine whether to rejoin
        /// </summary>
        bool NotJoinedThenJoin();

        void Finished();
    }
}
