/*
 * Creates one shared instance each of flags, limitations, highlight, immortality and preferences.
 * The flags, limitations and immortality objects are each published through separate write and
 * read interfaces backed by the same object. Flags, bans and immortality are cleared on every
 * scene change and during static test teardown, while preferences and the highlight persist.
 */
using SeltaVel.Core.LearningHelp.Immortality;
using SeltaVel.Core;
using SeltaVel.Core.Timing;

namespace SeltaVel.Ftd.LearningMaterial.LearningHelp
{
    public static class TutorialSettings
    {
        public static ISetLearningFlags Flag { get; }
        public static ISeeLearningFlags CheckThis { get; }

        public static ISetLearningLimitations Stop { get; }
        public static ISeeLearningLimitations AvailabilityOf { get; }

        public static IPreferences Preferences { get; }

        public static ISetImmortaility SetImmortal { get; }
        public static ISeeImmortality SeeImmortal { get; }

        static TutorialSettings()
        {
            // Registration happens first, so the teardown reset is in place as soon as the type is
            // touched.
            TestTearDown.RegisterForStaticReset(TeardownPhase.SecondLast, TearDown);

            Flags flag = new Flags();
            Flag = flag;
            // Both properties refer to the same object, so a flag set through Flag is seen through
            // CheckThis.
            CheckThis = flag;

            LearningLimitations limit  = new LearningLimitations();
            Stop = limit;
            AvailabilityOf = limit;

            Highlight = new Highlight();


            Immortalise immortal = new Immortalise();
            SeeImmortal = immortal;
            SetImmortal = immortal;

            Preferences = new Preferences();

            GameEvents.SceneChange.RegWithEvent(Reset, true);
        }

        static void TearDown ()
        {
            Reset();
        }

        /// <summary>
        /// Clears bans, flags and immortality. Preferences and the highlight are kept as they are.
        /// </summary>
        static void Reset()
        {
            Stop.None();
            Flag.None();
            SetImmortal.Clear();
        }
        


        public static IHighlight Highlight { get; }
    }
}
