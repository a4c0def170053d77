using System;
using System.Threading.Tasks;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Help
{
    /// <summary>
    /// Extension methods for working with awaitable things
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Ignore the result of this task, and don't warn about unhandled exceptions. 
        /// Only really use this for tasks that are fired and forgotten, like in a ContinueWith.
        /// Will internally log exceptions to dev console
        /// </summary>
        /// <param name="task"></param>
        public static void Forget(this Task task)
        {
            // Tasks already finished without fault cannot throw, so they need no observer.
            if (!task.IsCompleted || task.IsFaulted) // only care about tasks that my be failing
            {
                // The discard keeps the call fire-and-forget while ForgetAwaited still observes
                // any exception.
                _ = ForgetAwaited(task);
            }

            // now the warning will go away because we are awaiting the task
        }

        /// <summary>
        /// Awaiting here observes the exception so it is logged instead of surfacing as unobserved.
        /// </summary>
        private static async Task ForgetAwaited(Task task)
        {
            try
            {
                // No need to resume on the original SynchronizationContext, so use ConfigureAwait(false)
                await task.ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Exception details retrieved, so we can ignore them
                // just log it for our inner dev console
                AdvLogger.LogException("Unhandled exception in ForgetAwaited", e, LogOptions._AlertDevInGame);
            }
        }
    }
}
