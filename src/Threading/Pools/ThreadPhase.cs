/*
 * Holds one phase's registered jobs and a queue that worker threads drain through GetJob. Reset,
 * run on the main thread, first performs whatever is still queued, then spins until phase-bound
 * jobs taken by other threads are reported through JobFinished, and finally re-enqueues every
 * registered job. The queue therefore always holds the work for the next round. AddJob and
 * RemoveJob change only the registered list, so their effect reaches the queue at the next Reset.
 * AddKillTasks replaces the queue with null entries that tell workers to stop.
 */
using System;
using System.Diagnostics;
using System.Threading;
using SeltaVel.Core.Logger;
using SeltaVel.Profiling;
using System.Collections.Concurrent;
using System.Collections.Generic;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Threading.Pools
{
    public class ThreadPhase
    {
        public const int WAITING_TIME_OVER_WHICH_WE_LOG_A_WARNING_IN_MS = 3;
        private readonly ConcurrentQueue<IThreadTask> _tasks = new ConcurrentQueue<IThreadTask>();
        private readonly List<IThreadTask> Jobs = new List<IThreadTask>();
        /// <summary>
        /// Static, so one lock is shared by every phase instance.
        /// </summary>
        private static readonly object LOCK = new object();

        private long _lastTimeWeStartedToWait = 0;
        /// <summary>
        /// Counts phase-bound jobs taken by other threads and not yet finished; GetJob raises it,
        /// JobFinished lowers it and Reset waits for zero.
        /// </summary>
        private int _nbJobsRunningOnOtherThreads = 0;
        private bool _isWaiting = false;
        private readonly Stopwatch _watch = new Stopwatch();

        public static bool AreWeWaitingForAllJobs
        {
            get
            {
                // Constant false; nothing in this class reads it.
                return false;
            }
        }
        

        public ThreadPhase()
        {
            _watch.Start();
        }

        [MainThread("Only called from main thread")]
        public void Reset(ITimeStep dt)
        {
            lock (LOCK)
            {
                // The main thread takes any jobs the workers have not reached, so with no worker
                // threads every job still runs here. An exception is logged and the loop moves on
                // to the next task.
                while (_tasks.TryDequeue(out IThreadTask task))
                {
                    try
                    {
                        AbstractModule<ThreadProfile>.Instance.MainThreadJoin.Start();
                        task.Perform(dt);
                        AbstractModule<ThreadProfile>.Instance.MainThreadJoin.Finish();
                    }
                    catch (System.Exception e)
                    {
                        AdvLogger.LogException(
                            $"Unhandled exception in {nameof(ThreadPhase)} when executing \"{task}.Perform(dt)\". ", e, LogOptions._AlertDevInGame);
                    }
                }

                if (_nbJobsRunningOnOtherThreads > 0)
                {
                    _lastTimeWeStartedToWait = _watch.ElapsedMilliseconds;
                    _isWaiting = true;
                    // Busy-waits rather than blocking; _isWaiting lets JobFinished log which jobs
                    // arrived late.
                    SpinWait.SpinUntil(() => _nbJobsRunningOnOtherThreads == 0);
                    _isWaiting = false;
                    long elapsed = _watch.ElapsedMilliseconds - _lastTimeWeStartedToWait;
                    // For example, a 5 ms wait exceeds the 3 ms limit and logs a warning, while 3
                    // ms does not.
                    if (elapsed > WAITING_TIME_OVER_WHICH_WE_LOG_A_WARNING_IN_MS)
                    {
                        AdvLogger.LogWarning(
                            $"We have waited {elapsed}ms for the late jobs in the phase",
                            LogOptions._AlertDevInGame);
                    }
                }

                // Refills from Jobs while still holding the lock, so AddJob and RemoveJob cannot
                // change the list mid-copy.
                foreach (var job in Jobs)
                {
                    _tasks.Enqueue(job);
                }
            }
        }

        public void SingleThreadRunAllJobs(ITimeStep dt)
        {
            foreach (var job in Jobs)
            {
                job.Perform(dt);
            }
        }

        public void AddKillTasks()
        {
            // Drops pending jobs first so the null markers are the next items every worker
            // dequeues.
            while (_tasks.TryDequeue(out IThreadTask task))
            {
                //Until Queue is empty
            } 
            // Each null is consumed by one worker, which then returns from its loop.
            for(int slot = 0; slot < 20; slot++) //Lets hope 20 is the max number of active threads in the thread pooler
            _tasks.Enqueue(null); //This signals to the threads that they are all meant to quit
        }

        public bool GetJob(out IThreadTask threadTask)
        {
            // Counted before the dequeue, so Reset never sees zero while a phase-bound job is taken
            // but not yet counted; a miss, or a job not bound to the phase, gives the count back.
            // Each successful GetJob must be paired with JobFinished.
            Interlocked.Increment(ref _nbJobsRunningOnOtherThreads);
            bool found = _tasks.TryDequeue(out threadTask);
            if (!found || threadTask == null || !threadTask.HasToBeFinishedAtTheEndOfThePhase) Interlocked.Decrement(ref _nbJobsRunningOnOtherThreads);
            return found;
        }

        public void JobFinished(IThreadTask threadTask)
        {
            // Only phase-bound jobs were left counted by GetJob, so only they are decremented
            // here.
            if (threadTask != null && threadTask.HasToBeFinishedAtTheEndOfThePhase)
            {
                Interlocked.Decrement(ref _nbJobsRunningOnOtherThreads);
                if (_isWaiting) AdvLogger.LogWarning($"Job '{threadTask.GetType().Name}' was late in the phase", LogOptions._AlertDevInGame);
            }
        }

        public T AddJob<T>(T job) where T : IThreadTask
        {
            lock (LOCK)
            {
                // A duplicate is logged and ignored; the job is returned either way so calls can
                // be chained.
                if (Jobs.Contains(job))
                {
                    AdvLogger.LogWarning("Tried to add a job twice", LogOptions._AlertDevInGame);
                }
                else Jobs.Add(job);
            }

            return job;
        }

        public void RemoveJob(IThreadTask job)
        {
            lock (LOCK)
            {
                if (Jobs.Contains(job)) Jobs.Remove(job);
                else
                {
                    AdvLogger.LogError($"Tried to remove a job ({job}) from the thread phase that was not there (or had already been removed).", LogOptions._AlertDevInGame);
                }
            }
        }
    }
}
