/*
 * Runs each of the library's ways of moving work off the main thread and back. Each test checks
 * which thread a callback runs on, by comparing with Main or asking Aux.IsMainThread, and the
 * order callbacks run in. Tests whose work is handed over from frame events first add the clock
 * and then step frames, since ManagedThread, SecondThread and the Dispatcher move that work only
 * as frames pass. Queues and values are disposed or cleared through Finally. Each logged error a
 * test provokes is declared with Expect before the work that logs it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using SeltaVel.Core.Help;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Threading
{
    /// <summary>
    /// Job 5: background job queues, dedicated threads and routines, loading on a thread then going
    /// on on the main thread, SafeValue, TaskThreadPool, WaitHandles and the Dispatcher.
    /// </summary>
    public class BackgroundWorkTests : ThreadingWorld
    {
        [Fact]
        public void BatchQueueFinishesEveryTaskQueuedBeforeFinishInOrderOnItsWorker()
        {
            var queue = new JobQueueBgThread();
            Finally(queue.Dispose);
            var ran = new ConcurrentQueue<string>();
            // Each task records its name and whether it ran on the main thread.
            Action add(string name) => () => ran.Enqueue(name + (Thread.CurrentThread == Main ? "@main" : "@worker"));

            queue.Start();
            queue.EnqueueTask(add("a"));
            queue.EnqueueTask(add("b"));
            // Asserted straight after Finish with no wait, so Finish returns only once the batch
            // has run.
            queue.Finish();
            Assert.Equal(new[] { "a@worker", "b@worker" }, ran);

            // A task queued between two batches is not lost.
            queue.EnqueueTask(add("between"));
            // The result is not checked: "between" may run now or in the next batch, but it must
            // come before "c".
            SpinWait.SpinUntil(() => ran.Count == 3, 100);
            queue.Start();
            queue.EnqueueTask(add("c"));
            queue.Finish();
            Assert.Equal(new[] { "a@worker", "b@worker", "between@worker", "c@worker" }, ran);

            var inline = new JobQueueMainThread();
            inline.EnqueueTask(add("inline"));
            // JobQueueMainThread runs the task on the calling thread before EnqueueTask returns.
            Assert.Equal("inline@main", ran.Last());
        }

        [Fact]
        public void ManagedThreadRunsWhatTheFrameQueuedOnceTheFrameHandsItOver()
        {
            AddClock();
            var done = new ManualResetEventSlim();
            string ranOn = null;
            bool queued = false;
            On(GameEvents.UpdateEvent, dt =>
            {
                // Only the first frame's Update queues the task.
                if (queued)
                    return;
                queued = true;
                GameEvents.ManagedThread.EnqueueTask(() =>
                {
                    ranOn = Thread.CurrentThread.Name;
                    done.Set();
                });
            });
            FrameDriver.Frame();
            Assert.True(done.Wait(2000));
            // The name shows the task ran on the queue's own thread, not on the main one.
            Assert.Equal("JobQueueBgTriggeredOnce", ranOn);

            // Alone, the queue holds its tasks until Finish.
            var queue = new ReusableProducerConsumerQueue();
            Finally(queue.Dispose);
            var later = new ManualResetEventSlim();
            queue.Start();
            queue.EnqueueTask(later.Set);
            // Started but not finished, the queue has not run the task after 50 ms.
            Assert.False(later.Wait(50));
            queue.Finish();
            Assert.True(later.Wait(2000));
        }

        [Fact]
        public void LoseSyncQueueAndProducerConsumerQueueRunTasksInOrderOnTheirOwnThread()
        {
            var loose = new JobQueueBgThreadLoseSync();
            Finally(loose.Dispose);
            var ran = new ConcurrentQueue<int>();
            var last = new ManualResetEventSlim();
            // Declared before the throwing task, so its logged error counts as expected.
            Expect("Unhandled exception in task.");
            loose.EnqueueTask(() => ran.Enqueue(1));
            loose.EnqueueTask(() => throw new InvalidOperationException("bad task"));
            loose.EnqueueTask(() => ran.Enqueue(2));
            loose.EnqueueTask(last.Set);
            // The queue runs tasks in order, so once the last task signals, those before it have
            // run; the throw did not stop task 2.
            Assert.True(last.Wait(2000));
            Assert.Equal(new[] { 1, 2 }, ran);

            // Callbacks the tasks send to the main thread run on it when the queue is disposed,
            // which waits for every task.
            var order = new ConcurrentQueue<string>();
            var back = new List<string>();
            var queue = new ProducerConsumerQueue();
            for (int i = 0; i < 3; i++)
            {
                // Copied so each task keeps its own number; the loop variable itself is 3 once the
                // loop ends.
                int n = i;
                queue.EnqueueTask(() =>
                {
                    order.Enqueue("task" + n);
                    queue.DispatchToMainThread(() => back.Add(n + (Thread.CurrentThread == Main ? "@main" : "@other")));
                });
            }
            queue.Dispose();
            Assert.Equal(new[] { "task0", "task1", "task2" }, order);
            Assert.Equal(new[] { "0@main", "1@main", "2@main" }, back);
        }

        /// <summary>
        /// Each Update waits for a Poke, then makes one pass over the object list, recording each
        /// entry and throwing on "bad". TearDown sets Stopped after the base class's teardown.
        /// </summary>
        private class Watcher : DedicatedThreadListOfObjects<string>
        {
            public readonly ConcurrentQueue<string> Seen = new ConcurrentQueue<string>();
            public bool Stopped;

            public void Poke() => WaitHandle.Set();

            protected override void Update()
            {
                WaitHandle.WaitOne();
                // The list is walked under LOCKOBJECTS while the test thread adds and removes
                // entries.
                lock (LOCKOBJECTS)
                {
                    foreach (string o in Objects)
                    {
                        if (o == "bad")
                            throw new InvalidOperationException("bad object");
                        Seen.Enqueue(o);
                    }
                }
            }

            protected override void TearDown()
            {
                base.TearDown();
                Stopped = true;
            }
        }

        [Fact]
        public void DedicatedThreadWorksItsObjectsWhenWokenUntilTornDown()
        {
            var watcher = new Watcher();
            watcher.Add("hull");
            Expect("Why was object added twice?");
            // The second Add of the same object logs the error declared just above.
            watcher.Add("hull");
            watcher.Poke();
            Assert.True(SpinWait.SpinUntil(() => watcher.Seen.Contains("hull"), 2000));

            // A throwing Update is logged and the thread goes on.
            Expect("Unhandled exception in Dedicated Thread");
            int seen = watcher.Seen.Count;
            watcher.Add("bad");
            watcher.Poke();
            Assert.True(SpinWait.SpinUntil(() => watcher.Seen.Count > seen, 2000));
            watcher.Remove("bad");
            seen = watcher.Seen.Count;
            watcher.Poke();
            // The count rises only if the thread made another pass after the throw, so the thread
            // went on.
            Assert.True(SpinWait.SpinUntil(() => watcher.Seen.Count > seen, 2000));

            // Expected errors are checked before teardown, which tears the dedicated thread down.
            SeltaVel.Core.Logger.AdvLogger.TestingModule.CheckExpectedErrorsHappened();
            TestTearDown.PerformTeardown();
            // Teardown turns the unit-testing flag on, so it is put back off.
            SeltaVel.Core.Constants.Get.IsUnitTesting = false;
            Assert.True(watcher.Stopped);
        }

        private class Step : Routine
        {
            public int Runs;
            public readonly AutoResetEvent Ran = new AutoResetEvent(false);

            public Step(AutoResetEvent threadWaitHandle) : base(threadWaitHandle)
            {
            }

            public void Kick() => NeedsToRunAgain();

            public override void Update()
            {
                Runs++;
                // DoneForNow comes before Ran.Set, so WaitingToRun is already false when the test
                // wakes.
                DoneForNow();
                Ran.Set();
            }
        }

        [Fact]
        public void VehicleCalcsThreadRunsARoutineEachTimeItAsksToRunAgain()
        {
            MiscVehicleCalcs calcs = MiscVehicleCalcs.Instance;
            // The calcs thread is a shared singleton, so a Step added by an earlier run may
            // already be there.
            var step = calcs.Routines.Get<Step>();
            if (step == null)
            {
                // Routines share their thread's wait handle; let the new thread reach its wait first.
                Thread.Sleep(20);
                // The private _waitHandle of the base DedicatedThreadSeveralRoutines is read so
                // the Step shares its thread's handle.
                var handle = (AutoResetEvent)typeof(DedicatedThreadSeveralRoutines)
                    .GetField("_waitHandle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(calcs);
                step = new Step(handle);
                calcs.Routines.Add(step);
            }
            int before = step.Runs;
            step.Kick();
            Assert.True(step.Ran.WaitOne(2000));
            step.Kick();
            Assert.True(step.Ran.WaitOne(2000));
            // Counting from before, two kicks make exactly two runs.
            Assert.Equal(before + 2, step.Runs);
            Assert.False(step.WaitingToRun);
        }

        [Fact]
        public void SecondThreadLoadsOnAThreadThenCarriesOnOnTheMainThread()
        {
            AddClock();
            string loadedOn = null, carriedOnOn = null;
            int got = 0;
            SecondThread.Instance.SecondThreadThenDispatch(() =>
            {
                loadedOn = Aux.IsMainThread ? "main" : "worker";
                return 42;
            }, value =>
            {
                got = value;
                carriedOnOn = Aux.IsMainThread ? "main" : "worker";
            });
            // 42 is non-zero, so got != 0 marks that the main-thread part has run.
            Assert.True(FramesUntil(() => got != 0));
            Assert.Equal(42, got);
            Assert.Equal("worker", loadedOn);
            Assert.Equal("main", carriedOnOn);
            // No load-and-work entry is left once the work has carried on.
            Assert.Empty(SecondThread.Instance.LoadAndWorks);
        }

        private struct Reading
        {
            public int A, B;
        }

        [Fact]
        public void SafeValuesKeepTheirValueAcrossResetsWhileOthersChange()
        {
            var steady = new SafeValue<Reading>(new Reading { A = 2, B = 2 });
            var busy = new SafeValue<Reading>();
            Finally(steady.Clear);
            Finally(busy.Clear);
            int n = 0;
            for (int cycle = 0; cycle < 4; cycle++)
            {
                for (int i = 0; i < 5; i++, n++)
                    busy.SetNewValue(new Reading { A = n, B = n });
                // The game resets the pools every SafeValue.RESET_PERIOD seconds.
                GameEvents.PreResetSafeValuesEvent.CallMyEvent();
                GameEvents.ResetSafeValuesEvent.CallMyEvent();
                GameEvents.PostResetSafeValuesEvent.CallMyEvent();
            }
            for (int i = 0; i < 20; i++, n++)
                busy.SetNewValue(new Reading { A = n, B = n });

            Assert.Equal(2, steady.Value.A);
            Assert.Equal(2, steady.Value.B);
            // n ends at 40 (4 cycles × 5 + 20), so the last value set is 39.
            Assert.Equal(n - 1, busy.Value.A);
        }

        [Fact]
        public void TaskThreadPoolAndWaitHandlesFanOutAndWaitForEveryItem()
        {
            int sum = 0;
            // The tasks add 1 to 10, so all of them together give 55.
            var tasks = Enumerable.Range(1, 10).Select(i => new Task(() => Interlocked.Add(ref sum, i))).ToList();
            // Task.Run has already started this task; starting it again throws, which is the error
            // declared below.
            Task started = Task.Run(() => { });
            started.Wait();
            tasks.Add(started);
            Expect("Unhandled exception in TaskThreadPool task");
            new TaskThreadPool(tasks);
            // Read straight after the constructor, so the pool has run every task by then.
            Assert.Equal(55, sum);

            int total = 0;
            var handles = new WaitHandles();
            handles.CallOnThreadPool(new List<int> { 1, 2, 3 }, i => Interlocked.Add(ref total, i));
            handles.CallOnThreadPoolUsingThreadPool(new List<int> { 10, 20 }, i => Interlocked.Add(ref total, i));
            // 1 + 2 + 3 + 10 + 20 = 36; both calls have run all their items before returning.
            Assert.Equal(36, total);
        }

        [Fact]
        public void DispatcherRunsWorkFromAWorkerOnTheMainThread()
        {
            AddClock();
            // Made on the main thread before any worker uses it.
            Dispatcher unused = Dispatcher.Instance;
            Thread ranOn = null;
            Thread worker = RunOnWorker(() => Dispatcher.InvokeAsync(() => ranOn = Thread.CurrentThread));
            // The worker can end before the work runs; the work runs in a frame, stepped below.
            Assert.True(worker.Join(2000));
            Assert.True(FramesUntil(() => ranOn != null, 5));
            Assert.Same(Main, ranOn);

            bool done = false;
            worker = RunOnWorker(() => Dispatcher.Invoke(() => done = Dispatcher.isMainThread));
            // The worker is not joined; frames are stepped until it has ended, since the work it
            // invokes runs in a frame.
            Assert.True(FramesUntil(() => !worker.IsAlive, 50));
            Assert.True(done);
        }
    }
}
