/*
 * Queues actions from other threads so they run on the thread that created the singleton, draining
 * the queue on each late-update event. Calls made from that thread run immediately. Invoke wraps
 * InvokeAsync and blocks the caller until the action has run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading
{
    /// <summary>
    /// If you are running click events / or other calls that should only be run on the main thread. Instead call InvokeAsync.
    /// for example:
    /// Dispatcher.InvokeAsync ( () => _mainMenu.Show() );
    /// </summary>
    public class Dispatcher
    {
        private static object _lockObject = new object();
        private static Dispatcher instance = null;
        private static Thread _mainThread;

        private static readonly Queue<Action> _actions = new Queue<Action>();

        private Dispatcher() {
            // Whichever thread first reads Instance becomes the main thread. Before that,
            // isMainThread compares against null and is false, so InvokeAsync only queues, and
            // nothing drains the queue until Instance exists.
            _mainThread = Thread.CurrentThread;
            GameEvents.LateUpdate.RegWithEvent(Update, true);
        }
        public static Dispatcher Instance {
            get {
                if (instance == null) {
                    instance = new Dispatcher ();
                }

                return instance;
            }
        }

        public static bool isMainThread => Thread.CurrentThread == _mainThread;

        public static void InvokeAsync(Action action)
        {
            if (isMainThread)
            {
                action();
            }
            else
            {
                lock (_lockObject)
                {
                    _actions.Enqueue(action);
                }
            }
        }

        public static void Invoke(Action action) {
            AutoResetEvent waitHandle = new AutoResetEvent(false);
            // Called on the main thread, this runs at once and the wait returns immediately;
            // called from another thread, the caller blocks until the next late update runs the
            // action.
            InvokeAsync(() =>
            {
                action();
                waitHandle.Set();
            });

            waitHandle.WaitOne();
        }

        private void Update() 
        {
            // Actions run while the lock is held, so other threads calling InvokeAsync block until
            // the whole drain ends.
            lock(_lockObject) {
                while(_actions.Count > 0) {
                    _actions.Dequeue () ();
                }
            }
        }
    }
}
