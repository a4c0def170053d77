/*
 * Runs each enqueued task at once on the calling thread, timing it with the inherited in-thread
 * stopwatch.
 */
using System;

namespace SeltaVel.Core.Threading
{
    public class JobQueueMainThread : JobQueueAbstract
    {
        public override void EnqueueTask(Action action)
        {
            _timeInThread.Start();

            action();

            _timeInThread.Stop();
        }
    }
}
