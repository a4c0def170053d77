/*
 * Lets any thread hand work to the main thread. On the main thread the work runs immediately;
 * otherwise it is added to one of two CallbackCollections. RunMainThreadCallbacks, called on the
 * main thread, performs the ICallback queue first and the Action queue second. It adds the total
 * to SecondsInCallbacks and, while profiling is active, times each queue through CallbackProfiler.
 * The constructor's capacity is passed to both collections.
 */
using System;
using System.Diagnostics;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Help;
using SeltaVel.Core.Threading.Callbacks;
using SeltaVel.Profiling;

namespace SeltaVel.Core.Threading
{
    public class MainThreadCallbacks
    {
        private readonly CallbackCollection<Action> _mainThreadActions;
        private readonly CallbackCollection<ICallback> _mainThreadCallbacks;



        private readonly Stopwatch _timeInMainThreadCallbacks = new Stopwatch();

        public double SecondsInCallbacks => _timeInMainThreadCallbacks.Elapsed.TotalSeconds;

        public MainThreadCallbacks(int capacity = 10000)
        {
            _mainThreadCallbacks = new CallbackCollectionICallback(capacity);
            _mainThreadActions = new CallbackCollectionAction(capacity);
        }

        public int TotalActions()
        {
            return _mainThreadActions.Count + _mainThreadCallbacks.Count;
        }

        public void RunMainThreadCallbacks()
        {
            _timeInMainThreadCallbacks.Start();

            // Each profile call is guarded by P.Active, so CallbackProfiler is only touched while
            // profiling runs.
            if (SeltaVel.Profiling.P.Active) AbstractModule<CallbackProfiler>.Instance.Callbacks.Start();
            _mainThreadCallbacks.Perform();
            if (SeltaVel.Profiling.P.Active) AbstractModule<CallbackProfiler>.Instance.Callbacks.Finish();
            
            if (SeltaVel.Profiling.P.Active) AbstractModule<CallbackProfiler>.Instance.Actions.Start();
            _mainThreadActions.Perform();
            if (SeltaVel.Profiling.P.Active) AbstractModule<CallbackProfiler>.Instance.Actions.Finish();

            _timeInMainThreadCallbacks.Stop();
        }

        public void DispatchToMainThread(Action action)
        {
            // On the main thread the action runs inline, so its effect is visible before this call
            // returns.
            if (Aux.IsMainThread)
            {
                action();
            }
            else
                _mainThreadActions.Add(action);
        }

        public void DispatchToMainThread(ICallback action)
        {
            if (Aux.IsMainThread)
            {
                action.Do();
            }
            else
            {
                _mainThreadCallbacks.Add(action);
            }
        }
    }
}
