/*
 * Checks the widget helpers: tickers and clocks, cached conditions, UI latches, double clicks,
 * lerps, clustering, the rotation table, sound muting, radar returns, rigidbody snapshots,
 * averages, removers and pools. Timing is controlled by writing Timer.TimeCache for game time and
 * Timer.RealTimeSinceStartUpCache for real time directly. FrameDriver.Frames is called where a
 * helper measures frames or needs time to pass. Each fact walks one helper through set-up, a
 * change and an assert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Timing.Internal;
using SeltaVel.Core.Widgets;
using SeltaVel.Core.Widgets.Lerping;
using SeltaVel.Core.Widgets.SoundMuting;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Widgets
{
    public class WidgetTests : WidgetsWorld
    {
        [Fact]
        public void TickersAndClocksMeasureTheirOwnTime()
        {
            Timer.TimeCache = 10f;
            Timer.RealTimeSinceStartUpCache = 50f;
            var ticker = new Ticker_GameTime(2f);
            // Now starts the interval at game time 10.
            ticker.Now();
            Timer.TimeCache = 11f;
            // Only 1 s has passed of the 2 s interval, so the ticker does not fire.
            Assert.False(ticker.CheckAndReset());
            Timer.TimeCache = 12f;
            // 3 shrinking at rate 2 per second after a 1 s hold: 3 / (1 * 2).
            Assert.Equal(1.5f, ticker.Enlarge(3f, 2f, 1f), 5);
            Timer.TimeCache = 12.5f;
            // 2.5 s have passed since 10, which exceeds the 2 s interval, so it fires and resets.
            Assert.True(ticker.CheckAndReset());
            // Called right after the reset, elapsed time is zero, so it does not fire.
            Assert.False(ticker.CheckAndReset(0.4f));
            ticker.QueueOneShot();
            // QueueOneShot makes the next check fire even though no time has passed.
            Assert.True(ticker.CheckAndReset());
            // A ticker with a negative interval does not fire.
            Assert.False(new Ticker_GameTime(-1f).CheckAndReset(0f));

            var real = new Ticker_RealTime(1f);
            real.Now();
            Timer.TimeCache = 100f;
            // A jump in game time does not move the real-time ticker.
            Assert.False(real.CheckAndReset());
            Timer.RealTimeSinceStartUpCache = 51.5f;
            // Real time went from 50 to 51.5, which is more than its 1 s interval.
            Assert.True(real.CheckAndReset());

            var stamp = new GameTime();
            Assert.True(stamp.NeverSet());
            // The test expects Since to be the first argument minus the second: 5 − 1 = 4.
            stamp.CheckAgain(5f, 1f);
            Assert.Equal(4f, stamp.Since, 4);
            Assert.True(stamp.NotSetThisFrame());
            stamp.Now();
            Assert.False(stamp.NotSetThisFrame());

            var until = new GameTimeUntil();
            until.Now(3f);
            // Game time is 100, so the deadline is 103.
            Assert.Equal(3f, until.TimeUntil, 4);
            Assert.False(until.Happened);
            Timer.TimeCache = 103.5f;
            Assert.True(until.Happened);
            // Past the deadline, TimeUntil reads 0 rather than going negative.
            Assert.Equal(0f, until.TimeUntil);
            var later = new GameTimeUntil();
            later.Now(1f);
            // until is due at 103 and later at 103.5 + 1 = 104.5, so until sorts first.
            Assert.True(until.CompareTo(later) < 0);

            // Since is the smaller of the two elapsed times.
            var either = new GameTimeOrRealTime();
            either.Now();
            Timer.TimeCache = 113.5f;
            Timer.RealTimeSinceStartUpCache = 53.5f;
            // Since Now, game time advanced 10 s (103.5 to 113.5) and real time 2 s (51.5 to
            // 53.5), giving 2.
            Assert.Equal(2f, either.Since, 4);
        }

        [Fact]
        public void TimedCheckFiresPastItsTriggerAndDropsTheOvershoot()
        {
            var check = new SimpleTimeCheck(1f);
            Assert.False(check.Check(0.4f));
            Assert.False(check.Check(0.4f));
            // The three steps reach 1.2, which passes the trigger of 1.
            Assert.True(check.Check(0.4f));
            // The 0.2 overshoot was dropped. Otherwise 0.2 + 0.9 = 1.1 would already fire here.
            Assert.False(check.Check(0.9f));
            // 0.9 + 0.2 = 1.1 passes the trigger.
            Assert.True(check.Check(0.2f));
        }

        [Fact]
        public void CachedConditionsRefreshOncePerSecondAndGatherEveryFailingReason()
        {
            bool okay = false;
            var all = new CachedBoolWithExplanation(new LambdaBoolWithReason(() => okay, "Not ready"));
            all.AddAdditionalClause(new LambdaBoolWithLambdaReason(() => false, () => "No fuel"));
            all.AddAdditionalClause(new SubjectiveLambdaBoolWithReason<int>(3, n => n > 2, "Too few"));
            Assert.False(all.Get());
            // Before the first refresh, Get is false and no reasons have been gathered yet.
            Assert.Equal("", all.GetExplanationForFailure());

            // 60 frames of 0.02 s are 1.2 s, enough for the once-per-second refresh to run.
            FrameDriver.Frames(60, 0.02f);
            Assert.False(all.Get());
            // Both failing reasons are joined with "... ". The third clause passes (3 > 2), so
            // "Too few" is absent.
            Assert.Equal("Not ready... No fuel... ", all.GetExplanationForFailure());

            okay = true;
            all.ClearAll();
            all.AddAdditionalClause(new LambdaBoolWithReason(() => okay, ""));
            // The cached false is kept until the next refresh, even though the new clause already
            // holds.
            Assert.False(all.Get());
            FrameDriver.Frames(60, 0.02f);
            Assert.True(all.Get());

            int reads = 0;
            var variable = new CachedVariable<int>(() => ++reads);
            variable.AddAdditionalClause(v => v * 10);
            Assert.Equal(10, variable.Get());
            // The second read comes from the cache, so the source has been called once: 1 × 10.
            Assert.Equal(10, variable.Get());
            FrameDriver.Frames(60, 0.02f);
            // After the refresh the source is called again: 2 × 10 = 20.
            Assert.Equal(20, variable.Get());

            var cached = new Cached<string>(0.5f);
            Assert.False(cached.NeedsCheck);
            // 30 frames of 0.02 s are 0.6 s, past the 0.5 s lifetime.
            FrameDriver.Frames(30, 0.02f);
            Assert.True(cached.NeedsCheck);
            cached.Set("fresh");
            Assert.False(cached.NeedsCheck);
        }

        [Fact]
        public void UiLatchesPublishOnlyWhenCachedAndDoneLatchColoursItsProgress()
        {
            var flag = new UiBool();
            flag.NowTrue();
            // NowTrue only records the value. IsSet changes only when CacheInUpdate publishes it.
            Assert.False(flag.IsSet);
            flag.CacheInUpdate();
            flag.Reset();
            // Reset after publishing leaves IsSet true until the next CacheInUpdate publishes
            // false.
            Assert.True(flag.IsSet);
            flag.CacheInUpdate();
            Assert.False(flag.IsSet);

            var value = new UiCache<int>();
            value.NowThis(4);
            value.CacheInUpdate();
            Assert.Equal(4, value.Current);

            var latch = new DoneLatch(true);
            Assert.False(latch.BothDoableAndToBeDone);
            // The test expects BothDoableAndToBeDone to become true once DoIt has been read.
            Assert.True(latch.DoIt);
            Assert.True(latch.BothDoableAndToBeDone);
            latch.IsDone(0.5f, 1f);
            latch.IsDone(0.5f, 0f);
            // After the two calls with 0.5, the colour is halfway from white to green.
            Assert.Equal(new Color(0.5f, 1f, 0.5f), latch.GetDoneFractionColor());
            latch.IsDone(3f, 1f);
            // A fraction of 3 is held at full green.
            Assert.Equal(Color.green, latch.GetDoneFractionColor());
            var against = new DoneLatch(false);
            against.IsDone(-0.25f, 1f);
            // For a latch built with false, -0.25 tints toward red by a quarter.
            Assert.Equal(new Color(1f, 0.75f, 0.75f), against.GetDoneFractionColor());
        }

        [Fact]
        public void DoubleClickNeedsTwoClicksOnOneTargetWithinHalfASecondAndNoModifier()
        {
            var target = new object();
            Timer.RealTimeSinceStartUpCache = 100f;
            Assert.False(DoubleClicker.Clicked(target));
            Timer.RealTimeSinceStartUpCache = 100.3f;
            // Second click on the same target 0.3 s after the first, inside half a second.
            Assert.True(DoubleClicker.Clicked(target));
            Timer.RealTimeSinceStartUpCache = 100.4f;
            // The pair was used up, so this click starts a new pair.
            Assert.False(DoubleClicker.Clicked(target));
            Timer.RealTimeSinceStartUpCache = 101.5f;
            // 1.1 s after the previous click is too late for a double.
            Assert.False(DoubleClicker.Clicked(target));

            var other = new object();
            Assert.False(DoubleClicker.Clicked(other));
            Input.SetKey(KeyCode.RightControl, true);
            // With RightControl held, a second click on the same target does not count.
            Assert.False(DoubleClicker.Clicked(other));
            Input.SetKey(KeyCode.RightControl, false);
            Input.SetKey(KeyCode.LeftShift, true);
            // LeftShift held blocks it too.
            Assert.False(DoubleClicker.Clicked(other));
        }

        /// <summary>
        /// Once the single-click action has run (0.375 s after the click), a click 0.45 s after the
        /// first is a new first click. The all-zero quaternion is index 0 without an error.
        /// </summary>
        [Fact]
        public void ASingleClickActionEndsThePairAndTheZeroQuaternionIsIndexZero()
        {
            // CoroutineRunner.i is cleared before a fresh runner is created and cleared again at
            // the end, so no runner leaks into other tests.
            CoroutineRunner.i = null;
            new GameObject("runner").AddComponent<CoroutineRunner>();
            var target = new object();
            var singles = 0;
            Timer.RealTimeSinceStartUpCache = 200f;
            Assert.False(DoubleClicker.ClickedWithSingleClickCallback(target, t => singles++));
            // 25 frames of 0.02 s are 0.5 s, past the 0.375 s wait, so the single-click action
            // runs once.
            FrameDriver.Frames(25, 0.02f);
            Assert.Equal(1, singles);
            Timer.RealTimeSinceStartUpCache = 200.45f;
            Assert.False(DoubleClicker.Clicked(target));
            CoroutineRunner.i = null;

            Expect("Rotation not found", 0);
            Assert.Equal(0, Quats.QuaternionToIndex(default(Quaternion)));
        }

        [Fact]
        public void LerpControllersReachTheirTargetAtTheirOwnPace()
        {
            ILerpController linear = new LinearLerpController(4f);
            linear.AimFor(1f);
            linear.Update(0.1f);
            // At rate 4 per second, 0.1 s moves the value 0.4 toward 1.
            Assert.Equal(0.4f, linear.Current, 5);
            linear.Update(0.2f);
            // A further 0.2 s would reach 1.2, so the value stops at the target, 1.
            Assert.Equal(1f, linear.Current);
            // LerpTime is the full span over the rate: 1 / 4 = 0.25 s.
            Assert.Equal(0.25f, linear.LerpTime, 5);

            ILerpController instant = new InstantLerpController();
            instant.AimFor(-3f);
            instant.Update(0.001f);
            Assert.Equal(-3f, instant.Current);

            var zeroing = new LerpWithZero();
            // Halfway from 0 to 10 gives 5. The next call, aimed at 0, halves to 2.5.
            Assert.Equal(5f, zeroing.Run(10f, 0.5f), 5);
            Assert.Equal(2.5f, zeroing.Run(0f, 0.5f), 5);
            // The test expects zero to be reached here rather than 1.25.
            Assert.Equal(0f, zeroing.Run(0f, 0.5f), 5);
            Assert.Equal(0f, zeroing.Run(0f, 0.5f), 5);
            // A factor of 2 goes no further than the target, -2.
            Assert.Equal(-2f, zeroing.Run(-2f, 2f), 5);
        }

        [Fact]
        public void ClustererChainsNeighboursAndSorterAndNormalisingOrderAndScale()
        {
            var points = new List<Vector3> { new Vector3(10, 0, 0), new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(10.5f, 0, 0), new Vector3(1, 0, 0) };
            var clusters = new List<List<Vector3>>();
            // Points within 1.5 of each other chain into one cluster, so 0–1–2 join through 1
            // although 0 and 2 are 2 apart. The source list is consumed.
            new Clusterer<Vector3>(points, p => p, (a, b) => 1.5f, c => clusters.Add(c));
            Assert.Empty(points);
            Assert.Equal(2, clusters.Count);
            // The group holding 10, the first point in the list, is reported first.
            Assert.Equal(new[] { 10f, 10.5f }, clusters[0].Select(p => p.x).OrderBy(x => x));
            Assert.Equal(new[] { 0f, 1f, 2f }, clusters[1].Select(p => p.x).OrderBy(x => x));

            var sorter = new Sorter<string, float>();
            sorter.Add("c", 3f);
            sorter.Add("a", 1f);
            sorter.Add("b", 2f);
            Assert.Equal(new[] { "a", "b", "c" }, sorter.Sort());

            var values = new Dictionary<string, float> { { "x", 1f }, { "y", 2f }, { "z", 3f } };
            // Values are divided by their mean, 2, giving 1/2, 2/2 and 3/2.
            new Normalising<string>(values.Keys.ToList()).NormaliseBy(k => values[k], (k, v) => values[k] = v);
            Assert.Equal(new[] { 0.5f, 1f, 1.5f }, values.Values);
        }

        [Fact]
        public void QuatsHoldTwentyFourDistinctBlockTurnsFoundWithinTenDegrees()
        {
            for (var i = 0; i < 24; i++)
            {
                // Every index survives a round trip through its quaternion.
                Assert.Equal(i, Quats.QuaternionToIndex(Quats.IndexToQuaternion(i)));
                for (var j = 0; j < i; j++)
                    Assert.True(Quaternion.Angle(Quats.QUATS[i], Quats.QUATS[j]) > 80f);
            }

            // 3 degrees away from table entry 1 still matches it.
            Assert.Equal(1, Quats.QuaternionToIndex(Quaternion.Euler(0f, 93f, 0f)));
            Expect("Rotation not found");
            // A 45-degree turn matches no entry, logs "Rotation not found" and falls back to 0.
            Assert.Equal(0, Quats.QuaternionToIndex(Quaternion.Euler(45f, 0f, 0f)));
        }

        [Fact]
        public void SoundMuterTakesTheQuietestReasonStillApplying()
        {
            var combat = true;
            var muter = new SoundMuter();
            Assert.Equal(1f, muter.GetVolume());
            muter.Reasons.Add(new SoundMuteReason(() => true, 0.5f));
            muter.Reasons.Add(new SoundMuteReason(() => combat, 0.2f));
            // While both reasons apply, the quieter 0.2 wins.
            Assert.Equal(0.2f, muter.GetVolume());
            combat = false;
            Assert.Equal(0.5f, muter.GetVolume());
            // The reason that stopped applying is removed from the list.
            Assert.Single(muter.Reasons);
        }

        [Fact]
        public void RadarReturnIsFullAreaHeadOnAndFallsWithTheSquareOfTheMiss()
        {
            var mesh = new Mesh();
            mesh.SetVertices(new List<Vector3> { new Vector3(0, 0, 5), new Vector3(1, 0, 5), new Vector3(0, 1, 5) });
            mesh.SetNormals(new List<Vector3> { Vector3.back, Vector3.back, Vector3.back });
            mesh.SetTriangles(new[] { 0, 1, 2 }, 0);
            // One triangle of area 0.5 at z = 5 whose normals face back along -z.
            var radar = new RadarReturnMeasurement(mesh);
            radar.MeasureAverageReturn();

            // GetField reads the private _results array by name.
            var results = GetField<float[,]>(radar, "_results");
            // The test expects the [0, 90] sample to be the full area, 0.5.
            Assert.Equal(0.5f, results[0, 90], 4);
            // Looking 10 degrees down, the reflection misses the source by 20 degrees: 0.5 / 400.
            Assert.Equal(0.00125f, results[0, 100], 6);
        }

        [Fact]
        public void RigidbodyLoggerRestoresItsSnapshotAndReappliesItOnce()
        {
            var body = new GameObject("logged").AddComponent<Rigidbody>();
            body.velocity = new Vector3(1, 0, 0);
            body.position = new Vector3(0, 5, 0);
            var logger = new RigidbodyLogger(body);
            logger.LogPosRotVel();

            body.velocity = new Vector3(9, 9, 9);
            body.position = new Vector3(7, 7, 7);
            // Reset puts back the velocity and position logged earlier.
            logger.ResetPosRotVel();
            Assert.Equal(new Vector3(1, 0, 0), body.velocity);
            Assert.Equal(new Vector3(0, 5, 0), body.position);

            body.velocity = new Vector3(2, 2, 2);
            body.position = new Vector3(3, 3, 3);
            logger.LogPosRotVel();
            // The log call right after a reset reapplies the snapshot velocity.
            Assert.Equal(new Vector3(1, 0, 0), body.velocity);
            logger.ResetPosRotVel();
            // The following reset leaves the body at (3, 3, 3), where it was set before that log
            // call.
            Assert.Equal(new Vector3(3, 3, 3), body.position);
        }

        private class Valid : IValid
        {
            public bool IsValid { get; set; }
        }

        private class Box
        {
        }

        [Fact]
        public void MovingAverageRemoversAndPoolsKeepTheirCounts()
        {
            var average = new MovingAverage(4);
            foreach (var sample in new[] { 1f, 2f, 3f, 4f })
                average.Update(sample);
            // The four samples average (1 + 2 + 3 + 4) / 4 = 2.5.
            Assert.Equal(2.5f, average.Average, 5);
            average.Update(8f);
            average.Update(float.NaN);
            // 8 pushes out 1, giving (2 + 3 + 4 + 8) / 4 = 4.25. The NaN sample is ignored.
            Assert.Equal(4.25f, average.Average, 5);
            average.Reset(10f);
            average.Update(2f);
            // Reset fills the window with 10, so adding 2 gives (10 + 10 + 10 + 2) / 4 = 8, read
            // here through the float conversion.
            Assert.Equal(8f, (float)average, 5);
            Assert.Throws<ArgumentOutOfRangeException>(() => new MovingAverage(0));

            Valid a = new Valid { IsValid = true }, b = new Valid(), c = new Valid { IsValid = true }, d = new Valid();
            var list = new List<Valid> { a, b, c, d };
            var removed = new List<Valid>();
            // Elements with IsValid false are dropped and handed to the callback in list order.
            ElementRemover.RemoveInvalidElements(list, removed.Add);
            Assert.Equal(new[] { a, c }, list);
            Assert.Equal(new[] { b, d }, removed);

            var source = new HashSet<Valid> { a, b };
            var mirror = new List<Valid> { b, d };
            // Only b, invalid in source, is removed from both. d is invalid too but stays in the
            // mirror because it was not in source.
            ElementRemoverIValid<Valid>.RemoveInvalidElementsFromBoth(source, mirror);
            Assert.Equal(new[] { a }, source);
            Assert.Equal(new[] { d }, mirror);
            var numbers = new List<int> { 1, 2, 3, 4 };
            // The predicate selects what to keep: the even numbers stay.
            ElementRemoverGeneric<int>.RemoveInvalidElements(numbers, n => n % 2 == 0);
            Assert.Equal(new[] { 2, 4 }, numbers);

            var pool = new ObjectsPool<Box>(2);
            Box first = pool.Get();
            pool.Get();
            pool.Get();
            // Three Gets from a pool sized for 2 grow it to 3 with none left over.
            Assert.Equal(3, pool.PoolCapacity);
            Assert.Equal(0, pool.AvailableObjectsInPool);
            pool.Store(first);
            Assert.Same(first, pool.Get());

            var have = new RawAndProcessedResourcePacket { m = 2, en = 10 };
            var need = new RawAndProcessedResourcePacket { m = 4, en = 6 };
            // Consistent with capping each resource at the need: (2 + 6) / (4 + 6) = 0.8.
            Assert.Equal(0.8f, have.GetFractionalComparedTo(need), 5);
            // Against an empty need the fraction is 1.
            Assert.Equal(1f, have.GetFractionalComparedTo(new RawAndProcessedResourcePacket()));
            Assert.True(have.HasSomethingToGiveTo(need));
            Assert.False(have.HasSomethingToGiveTo(new RawAndProcessedResourcePacket { m = 20, en = 20 }));
            need.Add(new RawAndProcessedResourcePacket { m = -2, en = 4 });
            // Adding (-2, 4) to (4, 6) gives (2, 10), which compares equal by value.
            Assert.Equal(new RawAndProcessedResourcePacket { m = 2, en = 10 }, need);

            // Each Done gives the growth since the last Done, or since Start after a restart.
            var accumulator = new SimpleThreadedAccumulator();
            accumulator.InThreadCounter += 5f;
            // Done returns 5, the growth since construction.
            Assert.Equal(5f, accumulator.Done());
            accumulator.Start();
            accumulator.InThreadCounter += 2f;
            // After Start, only the later 2 counts.
            Assert.Equal(2f, accumulator.Done());
        }
    }
}
