namespace Garvavik.Threading.Internal
{
    /// <summary>
    /// The frame count for waiting worker threads. MainThreadDispatchHelper sets currentFrame
    /// every frame and calls Update every 0.005 s.
    /// </summary>
    public static class MainThreadDispatcher
    {
        /// <summary>
        /// Unity's frame count, read by waiting worker threads.
        /// </summary>
        public static volatile int currentFrame;

        /// <summary>
        /// Nothing in SeltaVel.Core queues work for the main thread here, so there is nothing to run.
        /// </summary>
        public static void Update()
        {
        }
    }
}
