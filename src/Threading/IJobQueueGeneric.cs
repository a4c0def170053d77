/*
 * A queue of Action tasks with Start, Finish and Dispose, which reports the seconds spent in its
 * thread, waiting on the main thread, and elsewhere.
 */
using System;

namespace SeltaVel.Core.Threading
{
    public interface IJobQueueGeneric
    {
        void EnqueueTask(Action action);
        void Start();
        void Finish();
        void Dispose();
        double SecondsInThread { get; }

        double SecondsInMainThreadWaiting { get; }

        double SecondsWastedElsewhere { get; }
    }
}
