/*
 * Tests the fixed-update worker pool that GameEvents.Pool exposes. They cover a pooled task run
 * over a set of objects, a sequence whose tasks sit in numbered slots of one phase, and three
 * latch types. Cleanup goes through Finally, so objects and sequences are removed even when an
 * assertion fails and they do not leak into later tests. Tests that drive frames first add the
 * clock so that frames reach the pool. Because workers may still be finishing the last job when
 * the checks run, run counts are checked as lower bounds plus evenness, not as exact numbers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Threading
{
    /// <summary>Job 3: the fixed-update worker pool of GameEvents, its phases, pooled and sequenced tasks, and the latches.</summary>
    public class WorkerPoolTests : ThreadingWorld
    {
        /// <summary>A pooled task whose phase waits for it, recording each object it is run on.</summary>
        private class Hulls : AbstractPooledTask<string>
        {
            /// <summary>
            /// A concurrent queue, because PerformOnObject runs on worker threads; entries appear
            /// in the order they were enqueued.
            /// </summary>
            public readonly ConcurrentQueue<string> Done = new ConcurrentQueue<string>();

            public Hulls(IThreadPooler pooler, int phase) : base(pooler, phase)
            {
            }

            public override bool HasToBeFinishedAtTheEndOfThePhase => true;

            protected override void PerformOnObject(ITimeStep dt, string obj)
            {
                // The invariant culture keeps 0.02 written as "0.02" whatever the machine's
                // locale, so the string comparisons below hold.
                Done.Enqueue(obj + " " + dt.DeltaTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// A plain thread task that appends its name to a shared log, so the log shows the order in
        /// which a sequence ran its slots.
        /// </summary>
        private class Named : AbstractThreadTask
        {
            private readonly string _name;
            private readonly ConcurrentQueue<string> _log;

            public Named(string name, ConcurrentQueue<string> log)
            {
                _name = name;
                _log = log;
            }

            public override void Perform(ITimeStep dt) => _log.Enqueue(_name);
        }

        [Fact]
        public void PooledTaskRunsOverItsObjectsOncePerFixedStepWhileItHasAny()
        {
            // Every entry is expected to end in " 0.02", which shows that each run receives this
            // cached delta time.
            Timer.DeltaTimeCache = 0.02f;
            AddClock();
            FrameDriver.Frame();

            var hulls = new Hulls(GameEvents.Pool, 0);
            // Both objects are removed even if the test fails part way, so the task leaves its
            // phase.
            Finally(() => { hulls.Remove("a"); hulls.Remove("b"); });
            hulls.Add("a");
            hulls.Add("b");
            // The second "a" adds no second entry: each checked pair holds one "a", and a single
            // Remove later stops it.
            hulls.Add("a");
            // Frames follow each other at once here, so the main thread may wait on a worker.
            Expect("late in the phase", -1);
            Expect("for the late jobs in the phase", -1);

            // Each fixed step queues the job for the workers and first finishes the last one's.
            FrameDriver.Frames(3);
            hulls.Remove("a");
            hulls.Remove("b");
            string[] done = hulls.Done.ToArray();
            // At least two full passes over "a" and "b"; an even count means no pass stopped after
            // one object.
            Assert.True(done.Length >= 4, "ran over " + done.Length + " objects");
            Assert.Equal(0, done.Length % 2);
            for (int i = 0; i < done.Length; i++)
                Assert.Equal((i % 2 == 0 ? "a" : "b") + " 0.02", done[i]);

            // Empty, it has left its phase.
            FrameDriver.Frames(2);
            // With no objects left the task no longer runs, so two more frames add nothing.
            Assert.Equal(done.Length, hulls.Done.Count);
        }

        [Fact]
        public void SequencesRunTheirTasksInSlotOrderUntilDestroyed()
        {
            AddClock();
            var log = new ConcurrentQueue<string>();
            var id = new object();
            ThreadPhase phase = GameEvents.Pool.Phases[1];
            // The count taken here lets the cleanup destroy the sequence only if the test has not
            // already done so, since a second destroy throws.
            int before = SequentialTaskStore.SequenceCount;
            SequentialTaskStore.GenerateSequence(phase, id);
            Finally(() => { if (SequentialTaskStore.SequenceCount > before) SequentialTaskStore.DestroySequence(id); });

            // An id can own only one sequence.
            Assert.Throws<InvalidOperationException>(() => SequentialTaskStore.GenerateSequence(phase, id));
            // Slots are added out of order (7, then 2), yet "first" runs before "second", so run
            // order follows the slot number.
            SequentialTaskStore.AddTask(id, 7, new Named("second", log));
            SequentialTaskStore.AddTask(id, 2, new Named("first", log));
            // A slot that is already filled is refused, and so is slot 10, which lies past the
            // slots that exist, and an id with no sequence.
            Assert.Throws<InvalidOperationException>(() => SequentialTaskStore.AddTask(id, 2, new Named("again", log)));
            Assert.Throws<IndexOutOfRangeException>(() => SequentialTaskStore.AddTask(id, 10, new Named("past", log)));
            Assert.Throws<KeyNotFoundException>(() => SequentialTaskStore.AddTask(new object(), 0, new Named("nowhere", log)));

            FrameDriver.Frames(3);
            SequentialTaskStore.DestroySequence(id);
            FrameDriver.Frame();
            string[] ran = log.ToArray();
            Assert.True(ran.Length >= 4, "ran " + ran.Length + " tasks");
            Assert.Equal(0, ran.Length % 2);
            for (int i = 0; i < ran.Length; i++)
                Assert.Equal(i % 2 == 0 ? "first" : "second", ran[i]);
            // Destroying the sequence takes it out of the store's count.
            Assert.Equal(before, SequentialTaskStore.SequenceCount);

            FrameDriver.Frames(2);
            // Once the sequence is destroyed its tasks stop running.
            Assert.Equal(ran.Length, log.Count);
            Assert.Throws<InvalidOperationException>(() => SequentialTaskStore.DestroySequence(id));
        }

        [Fact]
        public void LatchesLetOneCallerInAndTheWaitingLatchQueuesTheNext()
        {
            foreach (IJoinedLatch latch in new IJoinedLatch[] { new JoinedLatch(), new JoinedLatchPrecise() })
            {
                // For both latches only the first caller gets in, until Finished reopens the
                // latch.
                Assert.True(latch.NotJoinedThenJoin());
                Assert.False(latch.NotJoinedThenJoin());
                latch.Finished();
                Assert.True(latch.NotJoinedThenJoin());
            }

            // This latch blocks a second caller until it is free, where the others return false.
            var waiting = new JoinedLatchWaitAndJoin();
            Assert.True(waiting.NotJoinedThenJoin());
            var entered = new ManualResetEventSlim();
            Thread other = RunOnWorker(() =>
            {
                waiting.NotJoinedThenJoin();
                entered.Set();
                waiting.Finished();
            });
            // A 30 ms wait that times out shows the worker is blocked while this thread holds the
            // latch.
            Assert.False(entered.Wait(30));
            waiting.Finished();
            Assert.True(entered.Wait(2000));
            Assert.True(other.Join(2000));
            // The worker joined and then finished, so nothing holds the latch at the end.
            Assert.False(waiting.IsLatched());
        }
    }
}
