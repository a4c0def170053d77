/*
 * Two ways to run an action on every item of a list in parallel and block until all are done: one
 * starts a new thread per item, the other queues each item on the .NET thread pool. Both use a
 * Runner per item that captures any exception and sets its own auto-reset handle when it finishes.
 * The caller waits on each handle in turn, then rethrows the first recorded error in list order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace SeltaVel.Core.Threading
{

    public class WaitHandles
    {
        public class Runner<T>
        {
            private T _obj;
            private Action<T> _method;
            private AutoResetEvent _waitHandle;

            public Exception Error { get; private set; }

            public Runner(T obj, Action<T> method, AutoResetEvent waitHandle)
            {
                _obj = obj;
                _method = method;
                _waitHandle = waitHandle;
            }

            /// <summary>
            /// The handle is set only after the method returns or throws, so a released waiter
            /// knows that item is finished.
            /// </summary>
            public void Run()
            {
                try
                {
                    _method(_obj);
                }
                catch (Exception ex)
                {
                    Error = ex;
                }
                _waitHandle.Set();
            }
        }

        /// <summary>
        /// Starts one dedicated thread per item, so a list of 100 items starts 100 threads at once;
        /// an empty list returns immediately.
        /// </summary>
        public void CallOnThreadPool<T>(List<T> toCallOn, Action<T> method)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();

            var handles = new AutoResetEvent[toCallOn.Count];
            var runners = new Runner<T>[handles.Length];

            for (var i = 0; i < handles.Length; i++)
            {
                handles[i] = new AutoResetEvent(false);

                var runner = runners[i] = new Runner<T>(toCallOn[i], method, handles[i]);

                new Thread(runner.Run).Start();                
            }

            // Waiting in list order misses nothing, because each handle stays set until it is
            // waited on, even for items that finish early.
            foreach (var h in handles)
                h.WaitOne();

            watch.Stop();

            // Every item has finished before any error is thrown, and the wrapper keeps the
            // original exception as its inner exception.
            foreach (var r in runners)
                if (r.Error != null)
                    throw new AggregateException(r.Error);
        }

        public void CallOnThreadPoolUsingThreadPool<T>(List<T> toCallOn, Action<T> method)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();

            var handles = new AutoResetEvent[toCallOn.Count];
            var runners = new Runner<T>[handles.Length];

            for (var i = 0; i < handles.Length; i++)
            {
                handles[i] = new AutoResetEvent(false);

                var runner = runners[i] = new Runner<T>(toCallOn[i], method, handles[i]);

                // The lambda captures the per-iteration runner local, so each work item runs its
                // own item; the pool may run fewer items at once than there are in the list.
                ThreadPool.QueueUserWorkItem((state) => runner.Run());
            }

            foreach (var h in handles)
                h.WaitOne();

            watch.Stop();

            foreach (var r in runners)
                if (r.Error != null)
                    throw new AggregateException(r.Error);
        }

    }

}
