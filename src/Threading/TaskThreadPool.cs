/*
 * Runs a set of not-yet-started Tasks on eight dedicated threads, each taking tasks from a shared
 * bag until the bag is empty. Each thread starts a task and waits for it before taking another, so
 * at most eight run at once; exceptions are logged and the thread moves on. The constructor either
 * joins all threads itself or leaves that to Complete.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.Threading
{

    /// <summary>
    /// Used to run task in parallel. We don't use more than 8 at a time, use the other threading out there if we need more threads
    /// </summary>
    public class TaskThreadPool
    {
        public TaskThreadPool(Task task, bool completeImmediately = true) : this(new[]{task}, completeImmediately)
        {
        }

        private ConcurrentBag<Task> _tasks = new ConcurrentBag<Task>();
        private Thread[] _threads = new Thread[8];

        public TaskThreadPool(IEnumerable<Task> tasks, bool completeImmediately = true)
        {
            foreach (var e in tasks)
            {
                _tasks.Add(e);
            }

            for (var i = 0; i < _threads.Length; i++)
            {
                _threads[i] = new Thread(DoThread);
                _threads[i].Start();
            }

            if (completeImmediately)
                Complete();
        }

        public void Complete()
        {
            for (var i = 0; i < _threads.Length; i++)
            {
                _threads[i].Join();
            }
        }

        private void DoThread()
        {
            while (true)
            {
                // The bag is filled before the threads start and nothing is added later, so a
                // failed take means the work is done and the thread exits.
                if (!_tasks.TryTake(out var e))
                    return;

                try
                {
                    // Start throws if the task was already started, and Wait rethrows a faulted
                    // task's error wrapped in an AggregateException; both are only logged by the
                    // catch.
                    e.Start();
                    e.Wait();
                }
                catch (Exception exception)
                {
                    AdvLogger.LogException("Unhandled exception in TaskThreadPool task", exception, LogOptions._AlertDevInGame);
                }
            }
        }
    }
}
