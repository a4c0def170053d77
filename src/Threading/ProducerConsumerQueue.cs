using System;
using System.Collections.Generic;
using System.Threading;

namespace SeltaVel.Core.Threading
{
    /// <summary>
    /// A single consumer runs on a pool thread started through delegate BeginInvoke. Tasks run in
    /// FIFO order.
    /// </summary>
    public class ProducerConsumerQueue : IDisposable
    {
        private Action d;
        private IAsyncResult asr;
        private EventWaitHandle _wh = new AutoResetEvent (false);
        private readonly object _locker = new object ();
        private Queue<Action> _tasks = new Queue<Action>();
        private Queue<Action> _mainThreadCallbacks = new Queue<Action> ();

        public ProducerConsumerQueue ()
        {   
            d = Work;
            asr = d.BeginInvoke(null, null);
        }

        public void EnqueueTask (Action task)
        {
            lock (_locker) 
                _tasks.Enqueue (task);
            // Set is outside the lock. AutoResetEvent keeps one pending Set, so a task enqueued
            // while the worker is busy is still picked up.
            _wh.Set ();
        }

        /// <summary>
        /// Callbacks only run inside MainThreadWork, which is called from Dispose.
        /// </summary>
        public void DispatchToMainThread(Action a)
        {
            lock (_locker)
            {
                _mainThreadCallbacks.Enqueue(a);
            }
        }

        public void Dispose()
        {
            // Signal no more tasks, the Work method will exit once the queue is drained, which because of the lock is guaranteed here.
            EnqueueTask(null);
            // Runs the callbacks queued so far, then waits for the worker to reach the null task.
            // The second pass runs callbacks that the last tasks queued.
            MainThreadWork();
            d.EndInvoke(asr);
            _wh.Close();
            MainThreadWork();
        }

        private void Work()
        {
            while (true)
            {
                Action action = null;
                lock (_locker)
                    if (_tasks.Count > 0)
                    {
                        action = _tasks.Dequeue ();
                        if (action == null)
                            // A null action is our exit signal and the IAsyncResult will evaluate to completed which, because of the lock above, will indicate that the queue is empty
                            return;
                    }
                // The action runs outside the lock, so producers are not blocked while it runs.
                if (action != null)
                    action ();
                else
                    _wh.WaitOne ();
            }
        }

        private void MainThreadWork()
        {
            while (_mainThreadCallbacks.Count > 0)
            {
                // The callback runs under the lock, so other threads calling DispatchToMainThread
                // wait. A callback on this thread can still enqueue, because Monitor is reentrant.
                lock (_locker)
                    _mainThreadCallbacks.Dequeue().Invoke();
            }
        }
    }
}
