/*
 * Drives the clock component frame by frame through FrameDriver and records which GameEvents fire,
 * in what order and with what step. The tests also check the periodic ticks, the delayed-function
 * caller, the game timer and its fake. Handlers added with On belong to the test; the teardown
 * test registers with RegWithEvent instead, so the leftovers are there for teardown to clear. Step
 * turns a step's DeltaTime into short text so whole expected sequences can be compared as strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using SeltaVel.Core.Help;
using SeltaVel.Core.Timing;
using UnityEngine;
using Xunit;
using Time = UnityEngine.Time;

namespace SeltaVel.Core.Tests.Threading
{
    /// <summary>Jobs 1 and 2: CLOCK drives the GameEvents hub, its periodic ticks and the game clock.</summary>
    public class FrameLoopTests : ThreadingWorld
    {
        /// <summary>
        /// Invariant culture keeps a point as the separator; "0.###" gives "0.02" for 0.02 and "1"
        /// for 1.
        /// </summary>
        private static string Step(ITimeStep dt) => dt.DeltaTime.ToString("0.###", CultureInfo.InvariantCulture);

        [Fact]
        public void ClockRaisesEveryPhaseOfTheFrameInOrder()
        {
            var seen = new List<string>();
            On(GameEvents.PreAwakeEvent, () => seen.Add("PreAwake"));
            On(GameEvents.AwakeEvent, () => seen.Add("Awake"));
            On(GameEvents.StartEvent, () => seen.Add("Start"));
            var stepped = new (string name, CallbackWithArg<ITimeStep> cb)[]
            {
                ("PrePreFixed", GameEvents.PrePreFixedUpdateEvent), ("PreFixed", GameEvents.PreFixedUpdateEvent),
                ("Fixed1", GameEvents.FixedUpdateEvent), ("Fixed2", GameEvents.FixedUpdateEventTwo),
                ("Fixed3", GameEvents.FixedUpdateEventThree), ("Fixed4", GameEvents.FixedUpdateEventFour),
                ("PrePreUpdate", GameEvents.PrePreUpdateEvent), ("PreUpdate", GameEvents.PreUpdateEvent),
                ("Update", GameEvents.UpdateEvent), ("Update2", GameEvents.UpdateEventTwo),
            };
            foreach (var (name, cb) in stepped)
                On(cb, dt => seen.Add(name + " " + Step(dt)));
            var plain = new (string name, Callback cb)[]
            {
                ("PrePrePreLate", GameEvents.PrePrePreLateUpdate), ("PrePreLate", GameEvents.PrePreLateUpdate),
                ("PreLate", GameEvents.PreLateUpdate), ("Late", GameEvents.LateUpdate), ("AfterLate", GameEvents.AfterLateUpdate),
                ("Render", GameEvents.OnRenderUpdate), ("Gui", GameEvents.OnGui),
            };
            foreach (var (name, cb) in plain)
                On(cb, () => seen.Add(name));

            // Unity wakes a component as it is added.
            AddClock();
            // Adding the clock raises only PreAwake and Awake; Start comes with the first frame.
            Assert.Equal(new[] { "PreAwake", "Awake" }, seen);
            seen.Clear();

            // A 0.05 s frame holds two fixed steps of 0.02 s (at 0.02 and 0.04).
            Time.fixedDeltaTime = 0.02f;
            FrameDriver.Frame(0.05f);
            var expected = new List<string> { "Start" };
            // Each fixed step raises all six fixed phases, in table order, with the fixed step as
            // DeltaTime.
            for (int i = 0; i < 2; i++)
                expected.AddRange(new[] { "PrePreFixed 0.02", "PreFixed 0.02", "Fixed1 0.02", "Fixed2 0.02", "Fixed3 0.02", "Fixed4 0.02" });
            // The update phases get the whole 0.05 s frame; the late, render and GUI phases take
            // no step.
            expected.AddRange(new[]
            {
                "PrePreUpdate 0.05", "PreUpdate 0.05", "Update 0.05", "Update2 0.05",
                "PrePrePreLate", "PrePreLate", "PreLate", "Late", "AfterLate", "Render", "Gui",
            });
            Assert.Equal(expected, seen);
        }

        [Fact]
        public void TearDownLeavesEveryFrameEventWithoutItsLeftOverSubscribers()
        {
            int calls = 0;
            var stepped = new[]
            {
                GameEvents.PrePreFixedUpdateEvent, GameEvents.PreFixedUpdateEvent, GameEvents.FixedUpdateEvent,
                GameEvents.FixedUpdateEventTwo, GameEvents.FixedUpdateEventThree, GameEvents.FixedUpdateEventFour,
                GameEvents.PrePreUpdateEvent, GameEvents.PreUpdateEvent, GameEvents.UpdateEvent, GameEvents.UpdateEventTwo,
            };
            var plain = new[]
            {
                GameEvents.PrePrePreLateUpdate, GameEvents.PrePreLateUpdate, GameEvents.PreLateUpdate,
                GameEvents.LateUpdate, GameEvents.AfterLateUpdate,
            };
            // RegWithEvent is used rather than On, so these subscribers are still there at
            // teardown.
            foreach (var cb in stepped)
                cb.RegWithEvent(dt => calls++);
            foreach (var cb in plain)
                cb.RegWithEvent(() => calls++);

            // One warning per event that still had a subscriber.
            Expect("unexpected invocations", stepped.Length + plain.Length);
            TestTearDown.PerformTeardown();
            // Teardown turns the unit-testing flag on; it is set back off for the rest of the
            // test.
            SeltaVel.Core.Constants.Get.IsUnitTesting = false;

            foreach (var cb in stepped)
                cb.CallMyEvent(new TimeStep(0.02f));
            foreach (var cb in plain)
                cb.CallMyEvent();
            // Raised after teardown, no event reaches any of the fifteen handlers.
            Assert.Equal(0, calls);
        }

        [Fact]
        public void PeriodicTicksComeOncePerPeriodOfFixedTimeWithThePeriodAsTheirStep()
        {
            // Each tick is paired with the period in seconds it is expected to come at.
            var ticks = new (string name, CallbackWithArg<ITimeStep> cb, float period)[]
            {
                ("Four_Second", GameEvents.Four_Second, 0.25f), ("Twice_Second", GameEvents.Twice_Second, 0.5f),
                ("Once_Second", GameEvents.Once_Second, 1f), ("Half_Second", GameEvents.Half_Second, 2f),
                ("Fifteen_Minute", GameEvents.Fifteen_Minute, 4f), ("Twelve_Minute", GameEvents.Twelve_Minute, 5f),
                ("Once_Minute", GameEvents.Once_Minute, 60f),
            };
            int step = 0;
            // Counts fixed steps, so each tick records the step it came on.
            On(GameEvents.FixedUpdateEvent, dt => step++);
            var fired = new Dictionary<string, List<int>>();
            foreach (var (name, cb, period) in ticks)
            {
                fired[name] = new List<int>();
                On(cb, dt =>
                {
                    fired[name].Add(step);
                    Assert.Equal(period, dt.DeltaTime);
                });
            }

            // One fixed step of 0.25 s per frame. The ticks keep their phase from earlier frames,
            // so the test measures the gap between two ticks: Period / 0.25 steps.
            AddClock();
            Time.fixedDeltaTime = 0.25f;
            // 482 frames of 0.25 s make 120.5 s of fixed time, so even the 60 s tick fits two
            // ticks whatever its phase.
            FrameDriver.Frames(2 * 240 + 2, 0.25f);
            foreach (var (name, cb, period) in ticks)
            {
                Assert.True(fired[name].Count >= 2, name + " fired " + fired[name].Count + " times");
                // For example, 1 s / 0.25 s = 4 steps apart, and 60 s gives 240.
                Assert.Equal((int)(period / 0.25f), fired[name][1] - fired[name][0]);
            }
        }

        [Fact]
        public void DelayedFunctionsAreCalledWhenTheirPeriodHasPassedUntilDoneOrRemoved()
        {
            var caller = new DelayedFunctionCaller<TimeStep>();
            int tick = 0;
            var counted = new List<string>();
            var endless = new List<int>();
            // First call after 0.5 s, then every second, twice.
            caller.Add(new DelayedFunction<TimeStep>(t => counted.Add(tick + ":" + Step(t)), 1f) { TimesToCall = 2, FirstCallPeriod = 0.5f });
            var everyHalf = new DelayedFunction<TimeStep>(t => endless.Add(tick), 0.5f);
            caller.Add(everyHalf);
            // A null is dropped.
            caller.Add(null);

            // Twelve passes of 0.25 s make 3 s. The first function is expected at tick 2 (0.5 s),
            // then at ticks 6 and 10 (1 s apart), each time given its period of 1 as the step.
            for (tick = 1; tick <= 12; tick++)
                caller.PassageOfTIme(new TimeStep(0.25f));
            Assert.Equal(new[] { "2:1", "6:1", "10:1" }, counted);
            // Every 0.5 s is every second pass: ticks 2, 4, … 12.
            Assert.Equal(new[] { 2, 4, 6, 8, 10, 12 }, endless);

            caller.Remove(everyHalf);
            for (; tick <= 16; tick++)
                caller.PassageOfTIme(new TimeStep(0.25f));
            // Removed after tick 12, it is not called in ticks 13 to 16.
            Assert.Equal(6, endless.Count);
        }

        [Fact]
        public void GameTimerCachesEachFrameAndAddsUpScaledFixedTime()
        {
            // The game's own timer, made on first use as in the game.
            typeof(GameTimer).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var timer = (GameTimer)GameTimer.Instance;
            // Afterwards, the real timer's three handlers are taken off the frame events and a
            // fake timer is put back in place.
            Finally(() =>
            {
                GameEvents.PrePreFixedUpdateEvent.UnregWithEvent(timer.FixedUpdate);
                GameEvents.PrePreUpdateEvent.UnregWithEvent(timer.Update);
                GameEvents.StartEvent.UnregWithEvent((Action)Delegate.CreateDelegate(typeof(Action), timer, "OnStart"));
                GameTimer.MakeAFakeTimer();
            });

            // Half speed: a 0.1 s frame moves game time by 0.05 s, two fixed steps of 0.025 s.
            AddClock();
            Time.timeScale = 0.5f;
            Time.fixedDeltaTime = 0.025f;
            // Each 0.1 s frame moves game time by 0.05 s in two fixed steps of 0.025 s; ten frames
            // give 20 fixed steps and 0.5 s.
            FrameDriver.Frames(10, 0.1f);

            Assert.Equal(0.5f, timer.GameTime, 4);
            // FrameCounter counts the fixed steps (20) and FrameCounterUpdate the ten frames.
            Assert.Equal(20ul, timer.FrameCounter);
            Assert.Equal(10ul, timer.FrameCounterUpdate);
            // The last phase run was a frame's update, so the fixed-update flag is off.
            Assert.False(timer.IsFixedUpdate);
            Assert.Equal(0.05f, timer.DeltaTimeCache, 5);
            Assert.Equal(0.025f, timer.FixedDeltaTimeCache, 5);
            Assert.Equal(0.5f, timer.TimeScaleCache);
            Assert.Equal(0.5f, timer.TimeCache, 4);
            // Real time is unscaled: 10 × 0.1 = 1 s.
            Assert.Equal(1f, timer.RealTimeSinceStartUpCache, 4);
            // The level loaded when the clock started, in the first frame (0.1 s).
            Assert.Equal(0.9f, timer.TimeSinceLevelLoad, 4);

            timer.GameTime = 7200f;
            // 7200 s / 3600 = 2 hours.
            Assert.Equal(2f, timer.GetGameTimeHours());
            timer.Reset();
            Assert.Equal(0f, timer.GameTime);
        }

        [Fact]
        public void FakeTimerStandsInForTheClockAndTimeStepsSelectTheirSector()
        {
            FakeTimer fake = GameTimer.MakeAFakeTimer();
            // MakeAFakeTimer installs the fake as GameTimer.Instance.
            Assert.Same(fake, GameTimer.Instance);
            fake.GameTime = 7200f;
            Assert.Equal(2f, fake.GetGameTimeHours());
            fake.NextFrame();
            fake.NextFrame();
            Assert.Equal(2ul, fake.FrameCounter);
            // Each NextFrame moves both counters by one.
            Assert.Equal(2ul, fake.FrameCounterUpdate);

            var step = new TimeStep(0.02f);
            Assert.Equal(0.02, step.PhysicalDeltaTime.Seconds, 6);
            var visible = new TimeAdjuster(true);
            ISectorTimeStep near = step.GetSectorTimeStep(visible);
            ISectorTimeStep far = step.GetSectorTimeStep(new TimeAdjuster(false));
            // A TimeAdjuster made with true gives a current-sector step; one made with false gives
            // a background-sector step.
            Assert.True(near.CurrentSector);
            Assert.True(far.BackgroundSector);
            // The aggregate step takes the given 1 s as its DeltaTime and keeps the sector it came
            // from.
            var longer = (ISectorTimeStep)near.MakeAgregateTimer(1f);
            Assert.Equal(1f, longer.DeltaTime);
            Assert.Same(visible, longer.OurSector);
            Assert.True(longer.CurrentSector);
        }
    }
}
