namespace SeltaVel.Core.Threading.Callbacks
{
    /// <summary>
    /// A single parameterless action that runs when Do is called.
    /// </summary>
    public interface ICallback
    {
        /// <summary>
        /// Execute the callback.
        /// </summary>
        void Do();
    }
}
