/*
 * Base for job queues. It records the constructing thread as the main thread and exposes three
 * stopwatches that subclasses start and stop to add up time. Start, Finish and Dispose default to
 * doing nothing.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace SeltaVel.Core.Threading
{
    public abstract class JobQueueAbstract : IJobQueueInternal
    {
        /// <summary>
        /// Public stopwatches that keep accumulating across runs; the Seconds properties read their
        /// running totals.
        /// </summary>
        public Stopwatch _timeInThread = new Stopwatch();

        public double SecondsInThread => _timeInThread.Elapsed.TotalSeconds;

        public Stopwatch _timeWaitingInMainThread = new Stopwatch();

        public double SecondsInMainThreadWaiting => _timeWaitingInMainThread.Elapsed.TotalSeconds;

        public Stopwatch _timeWastedElsewhere = new Stopwatch();

        public double SecondsWastedElsewhere => _timeWastedElsewhere.Elapsed.TotalSeconds;

        private readonly Thread _mainThread;


        protected JobQueueAbstract()
        {
            // The queue must be constructed on the main thread, or isMainThread compares against
            // the wrong thread.
            _mainThread = Thread.CurrentThread;
        }


        public bool isMainThread => Thread.CurrentThread == _mainThread;

        public abstract void EnqueueTask(Action action);
        public virtual void Start()
        {
        }

        public virtual void Finish()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
