namespace SeltaVel.Core.Threading
{
    /// <summary>
    /// Work is done in pieces through repeated Check calls until Done is true.
    /// </summary>
    public interface ILoadAndWork
    {
        /// <summary>
        /// Opportunistic system to work
        /// </summary>
        /// <returns>Returns true if you were do some work this frame, false if you weren't.</returns>
        bool Check();

        /// <summary>
        /// Returns if everything has finished.
        /// </summary>
        bool Done { get; }
    }
}
