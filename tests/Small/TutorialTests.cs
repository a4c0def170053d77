/*
 * Drives the tutorial framework by hand: a small subclass adds two information steps and two
 * tasks, and Tick checks the current snippet and moves an index forward only when it completes, as
 * a runner would. Time comes from a FakeTimer made in the constructor, whose cached real time and
 * game time each test sets directly, and Enter is pressed and released through the Input class,
 * with a frame run on release. Other tests check a voice-over that holds an information step open,
 * a task that starts again after a gap in checks, and the TutorialSettings views, which share one
 * set of flags, bans and immortality marks that a scene change clears.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.Timing;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Small
{
    /// <summary>
    /// Job 2: the tutorial sequencer and the tutorial state.
    /// </summary>
    public class TutorialTests : SmallWorld
    {
        private readonly FakeTimer _timer;

        public TutorialTests()
        {
            // The tests set this timer's cached times to move the clock.
            _timer = GameTimer.MakeAFakeTimer();
        }

        /// <summary>
        /// Snippets are added in order: 0 "Welcome", 1 "Read on", 2 a task waiting on Moved, 3 a
        /// task with a help action.
        /// </summary>
        private class FirstSteps : TutorialBasicFramework
        {
            public bool Moved;
            public int Helped;

            /// <summary>
            /// Left empty, so the tutorial bans nothing.
            /// </summary>
            public override void BanOperationsAndFlagCommensurateUis()
            {
            }

            public override void InitialiseTutorial()
            {
                AddInfo("Welcome");
                AddInfo("Read on");
                // The <<...>> markup becomes cyan bold text, as the assertions on Snippets[2]
                // show.
                AddStep("Press <<W>>", "Well <<done>>", () => Moved);
                // The last argument is the help action; running it increments Helped, which makes
                // the step's own condition true.
                AddStep("Place a block", "Placed", () => Helped > 0, () => Helped++);
            }
        }

        /// <summary>Assesses the current step the way a tutorial runner would; returns whether it just completed.</summary>
        private static bool Tick(FirstSteps tutorial, ref int current)
        {
            // The index moves only when the step completes, so a step that is not finished is
            // checked again on the next call.
            bool done = tutorial.Snippets[current].AssessCompletion();
            if (done)
                current++;
            return done;
        }

        private static void PressEnter()
        {
            // Only the key is set here and no frame runs, so the next check sees Enter held.
            Input.SetKey(KeyCode.Return, true);
        }

        private static void ReleaseEnter()
        {
            Input.SetKey(KeyCode.Return, false);
            // A frame runs after the release so the key-up takes effect before the next step is
            // checked.
            FrameDriver.Frame();
        }

        [Fact]
        public void StepsCompleteByReadingTimeByEnterByConditionAndByHelp()
        {
            var tutorial = new FirstSteps();
            tutorial.InitialiseTutorial();
            int current = 0;

            // "Welcome" is 7 characters, so it needs more than 0.03 * 7 = 0.21 s of real time.
            _timer.RealTimeSinceStartUpCache = 10f;
            // Taking 10 s as the start, 10.2 s gives only 0.2 s of reading, which is not enough.
            Assert.False(Tick(tutorial, ref current));
            _timer.RealTimeSinceStartUpCache = 10.2f;
            Assert.False(Tick(tutorial, ref current));
            _timer.RealTimeSinceStartUpCache = 10.3f;
            // 10.3 s gives 0.3 s, which is more than 0.21 s, so the first step completes.
            Assert.True(Tick(tutorial, ref current));
            Assert.True(tutorial.Snippets[0].IsCompleted);

            // The second information step is skipped with Enter straight away.
            PressEnter();
            // Enter completes the information step at once, with no reading time.
            Assert.True(Tick(tutorial, ref current));
            ReleaseEnter();

            // The task completes when its condition holds.
            Assert.Equal("Press <color=cyan><b>W</b></color>", tutorial.Snippets[2].Text);
            Assert.Equal("Well <color=cyan><b>done</b></color>", tutorial.Snippets[2].CompletedText);
            Assert.False(tutorial.Snippets[2].IsJustInfo);
            // Moved is still false, so the task stays open.
            Assert.False(Tick(tutorial, ref current));
            tutorial.Moved = true;
            Assert.True(Tick(tutorial, ref current));

            // Enter on a step with help does it for the user, and it completes in the same check.
            Assert.EndsWith("...press ENTER for help with this step </color></i> ", tutorial.Snippets[3].Text);
            // Enter was released above, so no help is run yet.
            Assert.False(Tick(tutorial, ref current));
            PressEnter();
            // Enter runs the help action, Helped becomes 1, and the condition is true in the same
            // check.
            Assert.True(Tick(tutorial, ref current));
            Assert.Equal(1, tutorial.Helped);

            // All four steps are done.
            Assert.Equal(4, current);
            // A step that has already completed does not report completion again.
            Assert.False(tutorial.Snippets[3].AssessCompletion());
        }

        [Fact]
        public void InformationWaitsForItsVoiceOverToFinish()
        {
            // 8000 * 20 samples at 8000 Hz gives a mono clip 20 s long.
            var clip = AudioClip.Create("vox", 8000 * 20, 1, 8000, false);
            // The label file marks the span from 0 to 10 s as "long".
            var over = new VoiceOver(new VoiceOverTrack(clip, new AudacityLabelsFile("0\t10\tlong\n")), "long");
            var snippet = new TutorialSnippet { Text = "Hi" };
            snippet.VoiceOver = over;
            over.Play(new GameObject("speaker").AddComponent<AudioSource>());

            _timer.RealTimeSinceStartUpCache = 0f;
            Assert.False(snippet.AssessCompletion());
            _timer.RealTimeSinceStartUpCache = 5f;
            // At 5 s the short text has long been read, but the 10 s voice-over still holds the
            // step open.
            Assert.False(snippet.AssessCompletion());

            // Enter still skips it.
            PressEnter();
            Assert.True(snippet.AssessCompletion());
        }

        [Fact]
        public void TaskStartsAgainAfterMoreThanASecondUnchecked()
        {
            int starts = 0, finishes = 0;
            bool done = false;
            var snippet = new TutorialSnippet { FnTrueWhenCompleted = () => done };
            snippet.OnStart = () => starts++;
            snippet.OnFinish = () => finishes++;

            _timer.TimeCache = 0f;
            // The first check at time 0 starts the task and calls OnStart.
            snippet.AssessCompletion();
            _timer.TimeCache = 0.9f;
            // Checked again 0.9 s later, so the task is still running and OnStart is not called
            // again.
            snippet.AssessCompletion();
            Assert.Equal(1, starts);

            // Checked 0.9 s ago: still running. Then 1.5 s pass without a check.
            _timer.TimeCache = 2.4f;
            // 2.4 - 0.9 = 1.5 s passed without a check, more than a second, so OnStart runs a
            // second time.
            snippet.AssessCompletion();
            Assert.Equal(2, starts);
            Assert.Equal(0, finishes);

            done = true;
            _timer.TimeCache = 2.5f;
            // The condition now holds, so the step completes and OnFinish runs once.
            Assert.True(snippet.AssessCompletion());
            Assert.Equal(1, finishes);
        }

        [Fact]
        public void TutorialStateIsSharedBetweenItsSetAndSeeViews()
        {
            var marked = new object();
            var op = (Operation)3;
            var guid = Guid.NewGuid();
            try
            {
                // A new string equal to "aaa" but a different object is flagged.
                TutorialSettings.Flag.ThisObject(new string('a', 3));
                // ThisObject compares by reference, so the literal "aaa" does not match; the
                // NotByReference check compares by equality and matches, and null does not match.
                Assert.False(TutorialSettings.CheckThis.ThisObject("aaa"));
                Assert.True(TutorialSettings.CheckThis.ThisObject_NotByReference("aaa"));
                Assert.False(TutorialSettings.CheckThis.ThisObject_NotByReference(null));

                TutorialSettings.Flag.ThisObject(marked);
                TutorialSettings.Flag.ThisGuid(guid);
                Assert.True(TutorialSettings.CheckThis.ThisObject(marked));
                Assert.True(TutorialSettings.CheckThis.ThisGuid(guid));
                Assert.False(TutorialSettings.CheckThis.ThisGuid(Guid.NewGuid()));

                // None clears the flagged object and the flagged guid together.
                TutorialSettings.Flag.None();
                Assert.False(TutorialSettings.CheckThis.ThisObject(marked));
                Assert.False(TutorialSettings.CheckThis.ThisGuid(guid));
                // Nothing flagged: even the empty guid is not a match.
                Assert.False(TutorialSettings.CheckThis.ThisGuid(Guid.Empty));

                TutorialSettings.Stop.This(op);
                Assert.False(TutorialSettings.AvailabilityOf.This(op));
                // Only the banned operation is affected; the other stays available.
                Assert.True(TutorialSettings.AvailabilityOf.This((Operation)4));
                ((LearningLimitations)TutorialSettings.Stop).NotThis(op);
                Assert.True(TutorialSettings.AvailabilityOf.This(op));
                TutorialSettings.Stop.This(op);
                // None lifts every ban.
                TutorialSettings.Stop.None();
                Assert.True(TutorialSettings.AvailabilityOf.This(op));

                TutorialSettings.SetImmortal.MarkAsImmortal(marked);
                // Marking twice and marking null are both accepted.
                TutorialSettings.SetImmortal.MarkAsImmortal(marked);
                TutorialSettings.SetImmortal.MarkAsImmortal(null);
                Assert.True(TutorialSettings.SeeImmortal.IsImmortal(marked));
                Assert.False(TutorialSettings.SeeImmortal.IsImmortal(null));
                // A single MarkAsMortal clears the mark even though it was set twice.
                TutorialSettings.SetImmortal.MarkAsMortal(marked);
                Assert.False(TutorialSettings.SeeImmortal.IsImmortal(marked));

                // A scene change clears flags, bans and immortality.
                TutorialSettings.Flag.ThisObject(marked);
                TutorialSettings.Stop.This(op);
                TutorialSettings.SetImmortal.MarkAsImmortal(marked);
                // Raising the scene-change event clears the flag, the ban and the immortality mark
                // set just before.
                GameEvents.SceneChange.CallMyEvent();
                Assert.False(TutorialSettings.CheckThis.ThisObject(marked));
                Assert.True(TutorialSettings.AvailabilityOf.This(op));
                Assert.False(TutorialSettings.SeeImmortal.IsImmortal(marked));
            }
            finally
            {
                // Everything is cleared so later tests start with no flags, bans or marks.
                TutorialSettings.Flag.None();
                TutorialSettings.Stop.None();
                TutorialSettings.SetImmortal.Clear();
            }
        }
    }
}
