using System.Threading;

namespace Garvavik.Threading.Internal
{
    /// <summary>
    /// Remembers which thread is the main thread. Before Init no thread counts as the main thread.
    /// </summary>
    public static class MainThreadWatchdog
    {
        private static Thread _mainThread;

        /// <summary>
        /// Call on the main thread.
        /// </summary>
        public static void Init()
        {
            _mainThread = Thread.CurrentThread;
        }

        public static bool CheckIfMainThread()
        {
            return Thread.CurrentThread == _mainThread;
        }
    }
}
