/*
 * One highest-priority worker thread runs queued actions in order. Finish enqueues a null end
 * marker and blocks until the worker reaches it, which makes each batch a barrier. Expected use is
 * Start, then EnqueueTask calls, then Finish, and Dispose stops the thread. _wh wakes the worker
 * and _mainWh wakes the waiting main thread.
 */
using System;
using System.Collections.Concurrent;
using SeltaVel.Core.Logger;
using System.Threading;

namespace SeltaVel.Core.Threading
{
    public class JobQueueBgThread : JobQueueAbstract
    {
        private readonly EventWaitHandle _wh = new AutoResetEvent(false);

        private readonly EventWaitHandle _mainWh = new AutoResetEvent(false);

        private readonly Thread _worker;
        private readonly ConcurrentQueue<Action> _tasks = new ConcurrentQueue<Action>();
        private bool _running = true;

        /// <summary>
        /// Volatile because the main thread polls it while the worker thread sets it.
        /// </summary>
        private volatile bool _threadDone = false;

        public JobQueueBgThread()
        {
            _worker = new Thread(Work) {Priority = ThreadPriority.Highest};

            _worker.Start();
        }

        /// <summary>
        /// Must be called before the next batch, so that its Finish waits for its own end marker.
        /// </summary>
        public override void Start()
        {
            _threadDone = false;
        }

        public override void EnqueueTask(Action action)
        {
            // Measures the time the calling thread spends enqueuing and signalling.
            _timeWastedElsewhere.Start();
            _tasks.Enqueue(action);
            _wh.Set();
            _timeWastedElsewhere.Stop();
        }
        
        private void Work()
        {
            while (_running)
            {
                if (_tasks.TryDequeue(out var action))
                {
                    // A null action is the end marker. The worker sets the flag, wakes the main
                    // thread, then parks until the next signal on _wh.
                    if (action == null)
                    {
                        _threadDone = true;
                        _mainWh.Set();

                        _wh.WaitOne();
                    }
                    else
                    {
                        _timeInThread.Start();
                        try
                        {
                            action();
                        }
                        catch (Exception e)
                        {
                            // The exception is logged and the loop continues, so one failing task
                            // does not stop the worker.
                            AdvLogger.LogException("Unhandled exception in JobQueueBgThread.Work() when running the task.", e, LogOptions._AlertDevInGame);
                        }

                        _timeInThread.Stop();
                    }
                }
                else
                {
                    _wh.WaitOne();
                }
            }
        }

        public override void Dispose()
        {
            // Clearing _running and then signalling wakes a parked worker so that it re-checks the
            // loop and exits. Join waits for that before the handles are closed.
            _running = false;
            _wh.Set();
            _worker.Join();
            _wh.Close();
            _mainWh.Close();
        }

        public override void Finish()
        {
            //finish when it's ready
            EnqueueTask(null);

            //wait until it's ready
            while (!_threadDone)
            {
                _timeWaitingInMainThread.Start();
                _mainWh.WaitOne();
                _timeWaitingInMainThread.Stop();
            }
        }
    }
}
