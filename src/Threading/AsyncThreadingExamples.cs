/*
 * Shows several ways to run delegates asynchronously with BeginInvoke and EndInvoke and to wait
 * for their results. Test measures a string's length through a custom delegate type and then
 * through Func, and compares the asynchronous result with a synchronous call. TwoActions chains a
 * producer and a consumer on one asynchronous call. The CallOnThreadPool methods fan a list out to
 * asynchronous calls and block until every item is done. TestingLocks times an increment loop with
 * and without a lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace SeltaVel.Core.Threading
{
    public class AsyncThreadingExamples
    {

        /// <summary>
        /// Declares a delegate type with a string-to-int signature so that BeginInvoke and
        /// EndInvoke can be compared with the same calls on Func&lt;string,int&gt;.
        /// </summary>
        private delegate int IntOutStringIn(string param);


        public int Test(string measureMyLength)
        {
            IntOutStringIn del = s => s.Length;

            int len = 0;
            // This is a manual-reset event, so once the callback calls Set it stays signalled; it
            // is waited on only once.
            var done = new ManualResetEvent(false);
           del.BeginInvoke(measureMyLength, ar =>
           {
               // The delegate itself was passed as the state object, so the callback gets it back
               // from AsyncState and ends the call on the same instance that began it.
               var waiting = (IntOutStringIn)ar.AsyncState;

               len = waiting.EndInvoke(ar);
               done.Set();
           } , del);

            // Wait until the callback has written len before the comparison.
            done.WaitOne();

            // Runs the same delegate synchronously on this thread; for "abc" both paths give 3.
            if(len != del(measureMyLength))
                throw new Exception("ASync and Sync are different");

            System.Func<string, int> fnDel = (s) => s.Length;

            fnDel.BeginInvoke(measureMyLength, ar =>
            {
                len = ((System.Func<string,int>)ar.AsyncState).EndInvoke(ar);
            }, fnDel);

            Thread.Sleep(1000);
            // With no callback and no state, the caller has to collect the result itself:
            // EndInvoke blocks until the call finishes and then returns its value.
            IAsyncResult iFace = fnDel.BeginInvoke(measureMyLength, null, null);

            len = fnDel.EndInvoke(iFace);

            return len;
        }

        /// <summary>
        /// Returns at once. The action runs with the function's result on the thread that completed
        /// the function, not on the caller's thread.
        /// </summary>
        public void TwoActions<T>(Func<T> fnReturningT, Action<T> actionOnT)
        {
            fnReturningT.BeginInvoke(ar => actionOnT((ar.AsyncState as Func<T>).EndInvoke(ar)), fnReturningT);
        }

        /// <summary>
        /// Holds one item and the action to run on it, and records any exception instead of letting
        /// it escape the worker.
        /// </summary>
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
                // Set after the try/catch, so the waiter is released whether the method returned
                // or threw.
                _waitHandle.Set();
            }
        }

        /// <summary>
        /// Blocks until every item has been processed; with an empty list no handles are created
        /// and the method returns at once.
        /// </summary>
        public void CallOnThreadPoolUsingASync<T>(List<T> toCallOn, Action<T> method)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();

            var handles = new AutoResetEvent[toCallOn.Count];
            var runners = new Runner<T>[handles.Length];

            for (var i = 0; i < handles.Length; i++)
            {
                handles[i] = new AutoResetEvent(false);

                var runner = runners[i] = new Runner<T>(toCallOn[i], method, handles[i]);

                Action runnerRunMethod = runner.Run;

                // This callback only completes the asynchronous call; completion is observed
                // through the handle.
                runnerRunMethod.BeginInvoke(ar => (ar.AsyncState as Action).EndInvoke(ar), runnerRunMethod);
            }

            foreach (var h in handles)
                h.WaitOne();

            watch.Stop();

            // Only the first failing runner in list order is thrown, wrapped in an
            // AggregateException; errors from later items are not reported.
            foreach (var r in runners)
                if (r.Error != null)
                    throw new AggregateException(r.Error);
        }

        /// <summary>
        /// The same fan-out without handles. Each EndInvoke blocks until its call ends and rethrows
        /// that call's exception, so the first failure in list order stops the collecting loop.
        /// </summary>
        public void CallOnThreadPoolUsingASyncNoCallback<T>(List<T> toCallOn, Action<T> method)
        {
            var watch = new Stopwatch();
            watch.Start();

            int count = toCallOn.Count;

            IAsyncResult[] results = new IAsyncResult[count];
            Action[] actions = new Action[count];

            for (int i = 0; i < count; i++)
            {
                // Copied into a per-iteration local so each lambda captures its own item rather
                // than the shared loop counter.
                T item = toCallOn[i];

                actions[i] = () => method(item);

                results[i] = actions[i].BeginInvoke(null, null);
            }

            for (int i = 0; i < count; i++)
                actions[i].EndInvoke(results[i]);

            watch.Stop();
        }

        private readonly object _lock = new object();
        private int i = 0;

        /// <summary>
        /// Times one million plain increments of the field, then one million increments each taken
        /// under the lock, so the cost of an uncontended lock can be compared.
        /// </summary>
        public void TestingLocks()
        {
            i = 0;
            var watch = new Stopwatch();
            watch.Start();

            for (int j = 0; j < 1000000; j++)
            {
                i++;
            }

            watch.Stop();

            i = 0;

            var watch2 = new Stopwatch();
            watch2.Start();
            for (int j = 0; j < 1000000; j++)
            {
                lock (_lock)
                {
                    i++;
                }
            }

            watch2.Stop();

            Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.High;
        }
    }
}
