// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
namespace UnityEngine.Profiling
{
    /// <summary>No profiler runs here: samples are ignored.</summary>
    public static partial class Profiler
    {
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }
}
