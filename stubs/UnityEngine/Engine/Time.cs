// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
namespace UnityEngine
{
    /// <summary>
    /// Game clock, moved only by FrameDriver.Frame(deltaTime): time, unscaledTime, realtimeSinceStartup
    /// and frameCount advance together (realtimeSinceStartup is frame time too, not the wall clock).
    /// Inside FixedUpdate, time and deltaTime give fixedTime and fixedDeltaTime, as in Unity.
    /// </summary>
    public static partial class Time
    {
        private static double s_time, s_fixedTime, s_unscaledTime, s_realtime;
        private static float s_deltaTime, s_unscaledDeltaTime;
        private static int s_frameCount;
        private static bool s_inFixedStep;

        public static float time => (float)timeAsDouble;

        public static double timeAsDouble => s_inFixedStep ? s_fixedTime : s_time;

        public static float deltaTime => s_inFixedStep ? fixedDeltaTime : s_deltaTime;

        public static float unscaledTime => (float)s_unscaledTime;

        public static float unscaledDeltaTime => s_unscaledDeltaTime;

        public static float fixedTime => (float)s_fixedTime;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale { get; set; } = 1f;

        public static float realtimeSinceStartup => (float)s_realtime;

        public static int frameCount => s_frameCount;

        internal static void BeginFrame(float unscaledDelta)
        {
            s_unscaledDeltaTime = unscaledDelta;
            s_deltaTime = unscaledDelta * timeScale;
            s_unscaledTime += unscaledDelta;
            s_realtime += unscaledDelta;
            s_time += s_deltaTime;
            s_frameCount++;
        }

        /// <summary>Starts the next fixed step if fixed time is behind game time.</summary>
        internal static bool BeginFixedStep()
        {
            if (fixedDeltaTime <= 0f || s_fixedTime + fixedDeltaTime > s_time + 1e-6)
                return false;
            s_fixedTime += fixedDeltaTime;
            s_inFixedStep = true;
            return true;
        }

        internal static void EndFixedStep() => s_inFixedStep = false;

        internal static void Reset()
        {
            s_time = s_fixedTime = s_unscaledTime = s_realtime = 0.0;
            s_deltaTime = s_unscaledDeltaTime = 0f;
            s_frameCount = 0;
            s_inFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
