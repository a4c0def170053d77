// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
namespace UnityEngine
{
    /// <summary>Shared random source backed by System.Random.</summary>
    public static partial class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        /// <summary>Value in [0, 1].</summary>
        public static float value => (float)s_Random.NextDouble();

        /// <summary>Integer in [min, max); min when max is not above min.</summary>
        public static int Range(int min, int max) => max > min ? s_Random.Next(min, max) : min;

        /// <summary>Float in [min, max].</summary>
        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
