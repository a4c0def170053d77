/*
 * Finds an approximate minimiser of a one-variable function by sampling an even grid, then
 * resampling the bracket around the best sample.
 */
using System;

namespace SeltaVel.Core.Maths
{
    internal static class MinimumFinder
    {
        public static bool Minimum(FunctionOfOneVariable f, out float root, float left, float right, int steps, int levels)
        {
            return _Minimum(f, out root, left, right, steps, levels);
        }

        private static bool _Minimum(FunctionOfOneVariable f, out float root, float left, float right, int steps, int levels)
        {
            var best = float.PositiveInfinity;
            int bestStep = -1;
            float bestPos = -1;
            // steps must be at least 2. For 0..10 with 11 steps the spacing is 1.0.
            var width = (right - left)/(steps - 1);

            for (int i = 0; i < steps; i++)
            {
                var xPos = left + width*i;
                var value = f(xPos);
                if (value < best)
                {
                    best = value;
                    bestStep = i;
                    bestPos = xPos;
                }
            }

            root = bestPos;

            if (levels > 1)
            { 
                // Narrows to one step either side of the best sample, clamped to the range: best
                // at i = 3 of 0..10 gives 2..4. The deeper call overwrites root, and the method
                // always returns true.
                _Minimum(f, out root, left + width * (Math.Max(0, bestStep - 1)), left + width * (Math.Min(bestStep + 1, steps - 1)), steps, levels - 1);
            }

            return true;

        }
    }
}
