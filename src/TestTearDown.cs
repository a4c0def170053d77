/*
 * Runs registered teardown callbacks between unit tests in four phases, with one singleton list
 * and one static list per phase. PerformTeardown switches to a fake timer and marks the run as a
 * unit test. It then goes through the phases in order, calling the singleton callbacks and
 * dropping their registrations before calling the static callbacks, which remain registered. It
 * returns an InitHelp so reinitialisation can be chained.
 */
using SeltaVel.Core.Logger;
using SeltaVel.Profiling;
using System;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core
{
    public static class TestTearDown
    {
        /// <summary>
        /// Guards both registration and the teardown loop so they do not interleave across threads.
        /// </summary>
        private static readonly object LOCK;
        private static readonly Help.Callback[] SingletonTeardownCallbacks;
        private static readonly Help.Callback[] StaticTeardownCallbacks;

        static TestTearDown()
        {
            LOCK = new object();

            // There are four slots, indexed by the integer value of TeardownPhase, so a phase
            // value outside 0 to 3 throws when used as an index.
            SingletonTeardownCallbacks = new Help.Callback[4];
            for (int i = 0; i < SingletonTeardownCallbacks.Length; i++)
                SingletonTeardownCallbacks[i] = new Help.Callback(string.Format("Singleton tear down {0}", i));

            StaticTeardownCallbacks = new Help.Callback[4];
            for (int i = 0; i < StaticTeardownCallbacks.Length; i++)
                StaticTeardownCallbacks[i] = new Help.Callback(string.Format("Static tear down {0}", i));

            // Registers its own reset in the Last phase.
            RegisterForStaticReset(TeardownPhase.Last, Entry.TestReset);
        }

        public static void RegisterForSingletonTeardown(TeardownPhase phase, Action myAction)
        {
            lock (LOCK)
                SingletonTeardownCallbacks[(int)phase].RegWithEvent(myAction, false);
        }

        public static void RegisterForStaticReset(TeardownPhase phase, Action myAction)
        {
            lock (LOCK)
                StaticTeardownCallbacks[(int)phase].RegWithEvent(myAction, false);
        }

        public static InitHelp PerformTeardown()
        {
            GameTimer.MakeAFakeTimer();

            Constants.Get.IsUnitTesting = true;

            lock (LOCK)
            {
                // Each phase finishes before the next one starts, and within a phase the singleton
                // callbacks run before the static ones.
                for (int i = 0; i < SingletonTeardownCallbacks.Length; i++)
                {
                    SingletonTeardownCallbacks[i].CallMyEvent();
                    // Singleton registrations are one-shot, so a singleton must register again
                    // before the next teardown.
                    SingletonTeardownCallbacks[i].ClearAllInvocationsSilently();

                    StaticTeardownCallbacks[i].CallMyEvent();
                }
            }

            // The logger is torn down after all phases and outside the lock.
            AdvLogger.TearDown();

            return new InitHelp();
        }
    }
}
