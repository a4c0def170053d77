/*
 * Job-queue facade that forwards every call and timing property to a
 * JobQueueBgThreadLoseSyncTriggeredOnce created in its constructor. Creating one therefore starts
 * a background worker. Enqueued tasks run only after Finish, and Dispose stops and joins that
 * worker.
 */
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading
{
    public class ReusableProducerConsumerQueue : IJobQueue, IJobQueueGeneric
    {
        private readonly IJobQueueInternal _internal;
        
        public ReusableProducerConsumerQueue()
        {
            _internal = new JobQueueBgThreadLoseSyncTriggeredOnce();
            
        }

        public void EnqueueTask(Action action)
        {
            _internal.EnqueueTask(action);
        }

        public void Dispose()
        {
            _internal.Dispose();
        }

        public void Start()
        {
            _internal.Start();
        }
        public void Finish()
        {
            _internal.Finish();
        }

        /// <summary>
        /// Read from the inner queue on each access.
        /// </summary>
        public double SecondsInThread => _internal.SecondsInThread;
        public double SecondsInMainThreadWaiting => _internal.SecondsInMainThreadWaiting;
        public double SecondsWastedElsewhere => _internal.SecondsWastedElsewhere;
    }




    
}
