/*
 * Base classes that each own one long-lived background thread which loops until quit.
 * DedicatedThread calls the subclass's Update again and again, logs any exception and carries on.
 * It stops when the game-quit event or test teardown clears the running flag and sets the wait
 * handle. DedicatedThreadListOfObjects adds a locked list whose Add refuses duplicates.
 * DedicatedThreadSeveralRoutines instead cycles through a dictionary of routines, updates those
 * flagged as waiting to run, and sleeps on its handle when none are flagged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading
{
    public abstract class DedicatedThread
    {
        private readonly Thread _ourThread;

        /// <summary>
        /// Quit sets this after clearing the running flag, so an Update blocked waiting on it wakes
        /// and the loop can see the flag.
        /// </summary>
        protected AutoResetEvent WaitHandle = new AutoResetEvent(false);
        private bool _stillRunning = true;

        protected DedicatedThread(string threadName)
        {
            TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Zero, TearDown);
            
            // The thread starts inside the base constructor, so Update can run before a subclass
            // constructor has finished setting its own fields.
            _ourThread = new Thread(ContinousUpdate) { Name = threadName };
            _ourThread.Start();

            GameEvents.GameQuit.RegWithEvent(Quit);
        }

        //you can overload this if you want to clear up
        protected virtual void TearDown()
        {
            GameEvents.GameQuit.UnregWithEvent(Quit);
            Quit();
            // Join blocks teardown until the loop exits, which first needs the current Update call
            // to return.
            _ourThread.Join();//it should be okay to shutdown in case the thread is stuck waiting during test teardown 
        }

        protected void Quit()
        {
            _stillRunning = false;
            WaitHandle.Set();
        }
        
        protected abstract void Update();
        
        private void ContinousUpdate()
        {
            // Update is called back to back with no wait here; any pause between iterations has to
            // come from Update itself.
            while (_stillRunning)
            {
                try
                {
                    Update();
                }
                catch(Exception e)
                {
                    // The exception is logged and the loop continues, so one failing Update does
                    // not end the thread.
                    AdvLogger.LogException("Unhandled exception in Dedicated Thread " + GetType().FullName, e, LogOptions._AlertDevInGame);
                }
            }
        }
    }

    public abstract class DedicatedThreadListOfObjects<T> : DedicatedThread
    {
        protected readonly object LOCKOBJECTS = new object();
        protected List<T> Objects = new List<T>();

        /// <summary>
        /// Duplicates are refused with a warning, so by default equality the list holds each item
        /// at most once.
        /// </summary>
        public void Add(T node)
        {
            lock (LOCKOBJECTS)
            {
                if (!Objects.Contains(node))
                {
                    Objects.Add(node);
                }
                else
                {
                    AdvLogger.LogWarning("Why was object added twice?", LogOptions._AlertDevInGame);
                }
            }
        }

        /// <summary>
        /// Removing an item that is not in the list only logs a warning.
        /// </summary>
        public void Remove(T node)
        {
            lock (LOCKOBJECTS)
            {
                if (Objects.Contains(node))
                {
                    Objects.Remove(node);
                }
                else
                {
                    AdvLogger.LogWarning("Why is there not an object here?",LogOptions._AlertDevInGame);
                }
            }
        }

        protected DedicatedThreadListOfObjects() : base("List of objects")
        {
        }
    }

    public abstract class DedicatedThreadSeveralRoutines
    {
        private readonly Thread _ourThread;

        public DictionaryOfTypedTypes<IRoutine> Routines = new DictionaryOfTypedTypes<IRoutine>();

        protected AutoResetEvent _waitHandle = new AutoResetEvent(false);
        private bool _stillRunning = true;

        /// <summary>
        /// Unlike DedicatedThread, this registers no test teardown; only the game-quit event stops
        /// the thread.
        /// </summary>
        public DedicatedThreadSeveralRoutines()
        {
            _ourThread = new Thread(ContinousUpdate);
            _ourThread.Start();

            GameEvents.GameQuit.RegWithEvent(Quit);
        }

        private void Quit()
        {
            _stillRunning = false;
            _waitHandle.Set();        

            // Quit joins the thread, so whoever raises the quit event blocks until the loop
            // finishes its current pass.
            _ourThread.Join();//it should be okay to shutdown in case the thread is stuck waiting during test teardown            
        }

        private void ContinousUpdate()
        {
            while (_stillRunning)
            {
                // Records whether any routine was flagged. If none was, the thread blocks on the
                // shared handle until a routine's NeedsToRunAgain or Quit sets it.
                bool oneOfThemNeedsToRun = false;
                foreach (var r in Routines.Values)
                {
                    try
                    {
                        if (r.WaitingToRun)
                        {
                            oneOfThemNeedsToRun = true;

                            r.Update();
                        }
                    }
                    catch (Exception e)
                    {
                        // A routine that throws is logged, and the remaining routines in this pass
                        // still run.
                        AdvLogger.LogException("", e, LogOptions._AlertDevInGame);
                    }
                }

                if(!oneOfThemNeedsToRun)
                    _waitHandle.WaitOne();
            }
        }
    }
}
