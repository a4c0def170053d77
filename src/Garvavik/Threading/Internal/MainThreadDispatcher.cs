using System;
using System.Collections.Concurrent;

namespace Garvavik.Threading.Internal
{
    /// <summary>
    /// Runs actions queued from any thread on the main thread. MainThreadDispatchHelper sets
    /// currentFrame every frame and calls Update every 0.005 s.
    /// </summary>
    public static class MainThreadDispatcher
    {
        /// <summary>
        /// Unity's frame count, read by waiting worker threads.
        /// </summary>
        public static volatile int currentFrame;

        private static readonly ConcurrentQueue<Action> Queue = new ConcurrentQueue<Action>();

        public static void Dispatch(Action action)
        {
            Queue.Enqueue(action);
        }

        /// <summary>
        /// Runs the actions queued before this call; those queued while it runs wait for the next.
        /// </summary>
        public static void Update()
        {
            for (int n = Queue.Count; n > 0 && Queue.TryDequeue(out Action action); n--)
                action();
        }
    }
}
