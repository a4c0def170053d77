/*
 * Job queue that collects tasks on the caller's side and hands them to one background worker
 * thread only when Finish is called. EnqueueTask only stores the action. Finish moves every stored
 * action to the worker's queue and wakes the worker. The worker runs tasks in order, logs
 * exceptions, and sleeps on an auto-reset handle when its queue is empty. Stopwatch fields
 * inherited from JobQueueAbstract time the enqueueing and the running.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Threading
{
    public class JobQueueBgThreadLoseSyncTriggeredOnce : JobQueueAbstract
    {
        /// <summary>
        /// Auto-reset: a Set made while the worker is busy stays pending until its next WaitOne, so
        /// tasks moved in during a run are not missed.
        /// </summary>
        private readonly EventWaitHandle _wh = new AutoResetEvent(false);

        private readonly ConcurrentQueue<Action> _tasks = new ConcurrentQueue<Action>();
        private readonly ConcurrentQueue<Action> _bgTasks = new ConcurrentQueue<Action>();
        private readonly ConcurrentQueue<Action> _mainThreadCallbacks = new ConcurrentQueue<Action>();
        private readonly Thread _worker;

        private bool _running = true;

        public JobQueueBgThreadLoseSyncTriggeredOnce()
        {
            _worker = new Thread(Work) {Name = "JobQueueBgTriggeredOnce"};
            _worker.Start();
        }

        /// <summary>
        /// Nothing to do here, since the worker thread already runs from the constructor.
        /// </summary>
        public override void Start()
        {
        }

        /// <summary>
        /// Tasks wait here until Finish and are not visible to the worker before then.
        /// </summary>
        public override void EnqueueTask(Action action)
        {
            _timeWastedElsewhere.Start();
            _tasks.Enqueue(action);
            _timeWastedElsewhere.Stop();
        }

        private void Work()
        {
            while (_running)
            {
                if (_bgTasks.TryDequeue(out var action))
                {
                    _timeInThread.Start();

                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        AdvLogger.LogException("Unhandled exception in task of the ManagedThread", e, LogOptions._AlertDevInGame);
                    }

                    _timeInThread.Stop();
                }
                else
                {
                    _wh.WaitOne();
                }
            }

            AdvLogger.LogInfo("Reusable Producer Consumer Queue Finished", LogOptions.StackTrace);
        }

        /// <summary>
        /// Clearing the flag and then setting the handle lets a waiting worker wake, see the flag
        /// and leave its loop. Join waits for the task in progress, and tasks still queued are left
        /// unrun.
        /// </summary>
        public override void Dispose()
        {
            _running = false;

            _wh.Set();

            _worker.Join();

            _wh.Close();
        }

        public override void Finish()
        {
            _timeWastedElsewhere.Start();

            // Drained in FIFO order, so the worker runs tasks in the order they were enqueued, one
            // Finish batch after another.
            while (_tasks.TryDequeue(out var item))
                _bgTasks.Enqueue(item);

            _wh.Set();

            _timeWastedElsewhere.Stop();
        }

    }
}
