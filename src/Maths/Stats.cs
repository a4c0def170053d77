/*
 * Absolute error as a percentage of actual: actual 200, measured 190 gives 5.
 */
using System;

namespace SeltaVel.Core.Maths
{
    public static class Stats
    {
        public static double AbsolutePercentageError(double actual, double measured)
        {
            return Math.Abs(actual - measured)/actual * 100;
        }
    }
}
