/*
 * Base routines for DedicatedThreadSeveralRoutines. A routine carries a flag that the thread loop
 * checks before calling Update, plus the loop's shared wait handle. NeedsToRunAgain raises the
 * flag and wakes the loop; DoneForNow lowers it so the loop may sleep. RoutineWithList adds a
 * locked list that refuses duplicates.
 */
using System.Threading;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Threading
{
    public abstract class Routine : IRoutine
    {
        private AutoResetEvent _waitHandle;
        public bool WaitingToRun { get; set; }
        public Routine(AutoResetEvent waitHandle)
        {
            _waitHandle = waitHandle;
        }

        protected void DoneForNow()
        {
            // Only clears the flag; the loop sleeps only after a full pass in which no routine was
            // flagged.
            WaitingToRun = false;
        }

        protected void NeedsToRunAgain()
        {
            // The flag is set before the handle, so the loop that wakes sees it on its next pass.
            WaitingToRun = true;
            _waitHandle.Set();
        }

        public abstract void Update();
    }

    public abstract class RoutineWithList<T> : Routine
    {
        protected readonly object LOCKOBJECTS = new object();
        protected System.Collections.Generic.List<T> Objects = new System.Collections.Generic.List<T>();

        public RoutineWithList(AutoResetEvent waitHandle) : base(waitHandle){}
        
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
                    AdvLogger.LogError("Why was object added twice?", LogOptions._AlertDevInGame);
                }
            }
        }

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
                    AdvLogger.LogError("Why is there not an object here?", LogOptions._AlertDevInGame);
                }
            }
        }

    }
}
