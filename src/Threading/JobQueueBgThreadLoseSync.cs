/*
 * A background worker runs queued actions in order, without any end marker. Finish returns
 * immediately, so the caller never waits for its tasks and the two threads drift apart. Dispose
 * stops the worker.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Threading
{
    public class JobQueueBgThreadLoseSync : JobQueueAbstract
    {
        private readonly Thread _worker;
        private readonly EventWaitHandle _wh = new AutoResetEvent(false);
        private readonly ConcurrentQueue<Action> _tasks = new ConcurrentQueue<Action>();
        private bool _running = true;

        public JobQueueBgThreadLoseSync()
        {
            _worker = new Thread(Work);

            _worker.Start();
        }

        public override void EnqueueTask(Action action)
        {
            _timeWastedElsewhere.Start();
            _tasks.Enqueue(action);
            _wh.Set();
            _timeWastedElsewhere.Stop();
        }
        
        private void Work()
        {
            while (_running)
            {
                // Runs tasks until the queue is empty, then waits for the next EnqueueTask signal.
                if (_tasks.TryDequeue(out var action))
                {
                    _timeInThread.Start();
                    try
                    {
                        // A null action throws here, and the exception is caught and logged like
                        // any other.
                        action();
                    }
                    catch (Exception e)
                    {
                        AdvLogger.LogException("Unhandled exception in task.", e, LogOptions._AlertDevInGame);
                    }

                    _timeInThread.Stop();
                }
                else
                {
                    _wh.WaitOne();
                }
            }

            // Logged once, after Dispose has ended the loop.
            AdvLogger.LogInfo("Reusable Producer Consumer Queue Finished", LogOptions.StackTrace);
        }
        
        public override void Dispose()
        {
            // Signalling after clearing _running wakes a waiting worker so that it can exit before
            // Join returns.
            _running = false;
            _wh.Set();
            _worker.Join();

            _wh.Close();
        }

        public override void Finish()
        {
        }
    }
}
