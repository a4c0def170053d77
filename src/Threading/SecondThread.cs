/*
 * Singleton that runs work on new threads and, for SecondThreadThenDispatch, hands the result back
 * on the thread that raises the update event. Each update polls the pending LoadAndWork entries;
 * once an entry's thread has ended, Check calls its follow-up with the loaded value and the entry
 * is removed. Test teardown unregisters the update and drops the instance, so the next read of
 * Instance creates a new one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading
{
    // does type of work with the second thread.
    public class SecondThread
    {
        public static SecondThread Instance
        {
            get
            {
                return _instance ?? (_instance = new SecondThread());
            }
        }

        private SecondThread()
        {
            TestTearDown.RegisterForSingletonTeardown(TeardownPhase.SecondLast, TearDown);
            GameEvents.UpdateEvent.RegWithEvent(Update);
        }

        private void TearDown()
        {
            _instance = null;
            GameEvents.UpdateEvent.UnregWithEvent(Update);
        }

        public List<ILoadAndWork> LoadAndWorks = new List<ILoadAndWork>();


        public void LaunchFunction(Action action)
        {
            var thread = new Thread(action.Invoke);
            thread.Start();
        }

        private static SecondThread _instance = null;

        private void Update(ITimeStep dt)
        {
            // i tracks the live count, so after a RemoveAt both j and i step back and the element
            // that slid into slot j is checked in the same pass. For example, removing slot 1 of 3
            // means the old slot 2 is checked next as slot 1.
            for (int i = LoadAndWorks.Count, j = 0; j < i; j++)
            {
                if (LoadAndWorks[j].Check())
                {
                    LoadAndWorks.RemoveAt(j);

                    j--;
                    i--;
                }
            }
        }

        public void SecondThreadThenDispatch<T>(Func<T> inThread, Action<T> afterwards)
        {
            LoadAndWork<T> toLoad = new LoadAndWork<T>();
            toLoad.fnLoad = afterwards;


            LoadAndWorks.Add(toLoad);
            toLoad.KickOff(inThread);
        }
    }


    public class LoadAndWork<T> : ILoadAndWork
    {
        private T _loaded;
        public bool Done { get; private set; }
        public Thread TheThread;
        public Action<T> fnLoad;

        public bool Check()
        {
            // A thread that is no longer alive has completed its assignment to _loaded, so the
            // follow-up receives the result.
            if (!TheThread.IsAlive)
            {
                Done = true;

                fnLoad(_loaded);
            }

            return Done;
        }

        public void KickOff(Func<T> inThread)
        {
            // A background thread, so it does not keep the process alive on exit.
            TheThread = new Thread(() => _loaded = inThread()) { IsBackground = true };
            TheThread.Start();
        }
    }
}
