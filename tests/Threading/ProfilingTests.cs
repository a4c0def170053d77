/*
 * With the profiler on, three frames are run over a coroutine runner, a task sequence holding one
 * empty task and a 250-block buoyancy calculation. The counts in each profile module and group are
 * then checked. Afterwards the profiler is turned off to show that counts stop growing, and a
 * reset gives fresh modules.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Buoyancy;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Returns.PositionAndRotation;
using SeltaVel.Core.SeaSurface;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Threading.Pools;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Timing.Internal;
using SeltaVel.Core.Types;
using SeltaVel.Profiling;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Threading
{
    /// <summary>Job 9: with the profiler on, the frame phases, main-thread callbacks, pools and buoyancy record their timings.</summary>
    public class ProfilingTests : ThreadingWorld
    {
        /// <summary>
        /// Water level is 0 everywhere and IsPossiblyInWater defaults to true.
        /// </summary>
        private class StillWater : ILocalWaterLevelFinder
        {
            public float GetWaterLevel(Vector3i localPosition) => 0f;
            public float GetWaterLevel(int x, int z) => 0f;
            public bool IsPossiblyInWater { get; set; } = true;
            public int DownsamplingFactor => 1;
            public float MaximumWaterLevel => 0f;
            public IStorageTwoD<float> WaterLevelArray => null;
            public void CleanUp() { }
        }

        /// <summary>
        /// An empty task, so the sequence's timing has nothing in it but the scheduling.
        /// </summary>
        private class Nothing : AbstractThreadTask
        {
            public override void Perform(ITimeStep dt)
            {
            }
        }

        [Fact]
        public void ActiveProfilerTimesFramePhasesCallbacksPoolsAndBuoyancy()
        {
            P.Active = true;
            AddClock();
            // The static runner is cleared before the new component is added and again in cleanup,
            // so no runner from another test stays set during or after this one.
            CoroutineRunner.i = null;
            new GameObject("runner").AddComponent<CoroutineRunner>();
            Finally(() => CoroutineRunner.i = null);

            var id = new object();
            // The sequence is made on the pool's first phase under a fresh key object and
            // destroyed in cleanup.
            SequentialTaskStore.GenerateSequence(GameEvents.Pool.Phases[0], id);
            Finally(() => SequentialTaskStore.DestroySequence(id));
            SequentialTaskStore.AddTask(id, 0, new Nothing());

            // 250 blocks: a pass publishes chunks of 100 and times each stretch between yields.
            var blocks = Enumerable.Range(0, 250).Select(i => new BuoyancyObject { LocalPosition = new Vector3i(i, 0, 0), Volume = 1, IsAlive = true }).ToList();
            var buoyancy = new BuoyancyCalculatorFull(blocks, new PositionAndRotationReturnConstant(Vector3.zero, Quaternion.identity));
            Finally(buoyancy.Stop);
            buoyancy.KickOffIfNeccessary(new StillWater());

            // Three frames of one fixed step each.
            Time.fixedDeltaTime = 0.02f;
            // Each frame of 0.02 s covers exactly one fixed step of 0.02 s, so each FixedUpdate
            // phase is timed 3 times.
            FrameDriver.Frames(3, 0.02f);

            EventsProfile events = AbstractModule<EventsProfile>.Instance;
            foreach (IProfile phase in new[] { events.FixedUpdate1, events.FixedUpdate2, events.FixedUpdate3, events.FixedUpdate4 })
                Assert.Equal(3, phase.Count);
            // Main-thread work is run twice in a fixed step, three times in Update and twice in LateUpdate.
            CallbackProfiler callbacks = AbstractModule<CallbackProfiler>.Instance;
            // Main-thread work runs 2 + 3 + 2 = 7 times a frame, so 3 frames give 21.
            Assert.Equal(21, callbacks.Callbacks.Count);
            Assert.Equal(21, callbacks.Actions.Count);
            Assert.True(AbstractModule<ThreadProfile>.Instance.Sequences.Count >= 2);
            // The first stretch runs as the calculation starts, then one a frame.
            Assert.Equal(4, AbstractModule<BuoyancyProfiler>.Instance.FullCalc.Count);
            Assert.True(AbstractModule<BuoyancyProfiler>.Instance.FullCalc.TotalMilliseconds >= 0);

            WheelProfiler wheels = AbstractModule<WheelProfiler>.Instance;
            // Maps each grouping's name to the number of profiles it holds.
            var groups = Entry.Collection.Groupings.ToDictionary(g => g.Name, g => g.Profiles.Count);
            Assert.Equal(5, groups["Game Events (callback system)"]);
            Assert.Equal(2, groups["Callbacks"]);
            Assert.Equal(24, groups["Thread Pool"]);
            Assert.Equal(7, groups["Wheels"]);
            Assert.Contains(Entry.Collection.Profiles, p => p.Name == "Full Buoyancy Calc");

            // Switched off, nothing more is timed; a reset starts a new collection.
            P.Active = false;
            FrameDriver.Frames(2, 0.02f);
            // After two more frames with the profiler off, the counts are still 3 and 21.
            Assert.Equal(3, events.FixedUpdate1.Count);
            Assert.Equal(21, callbacks.Callbacks.Count);
            // TestReset empties the groupings and makes new module instances, whose counts start
            // at 0.
            Entry.TestReset();
            Assert.Empty(Entry.Collection.Groupings);
            Assert.NotSame(events, AbstractModule<EventsProfile>.Instance);
            Assert.Equal(0, AbstractModule<EventsProfile>.Instance.FixedUpdate1.Count);
        }
    }
}
