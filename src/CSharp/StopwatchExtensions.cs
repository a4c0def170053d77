/*
 * Each overload restarts the stopwatch, calls the action the given number of times and returns the
 * total elapsed milliseconds for all calls together. The second overload passes the index 0 to
 * iterations−1, and the stopwatch is left running afterwards.
 */
using System;
using System.Diagnostics;

namespace SeltaVel.Core.CSharp
{
    public static class StopwatchExtensions
    {
        public static long RunTests(this Stopwatch obj, Action fn, int iterations)
        {
            obj.Restart();
            for (int i = 0; i < iterations; i++)
                fn.Invoke();

            return obj.ElapsedMilliseconds;
        }
        public static long RunTests(this Stopwatch obj, Action<int> fn, int iterations)
        {
            obj.Restart();
            for (int i = 0; i < iterations; i++)
                fn.Invoke(i);

            return obj.ElapsedMilliseconds;
        }
    }
}
