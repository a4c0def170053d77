/*
 * Finds the x at which a tested function meets a reference function by repeated grid search. Find
 * samples the range on a LinScale with _intervals steps and gets the sample before the first
 * meeting point from _find. It then narrows the range to one scale step from there, repeating for
 * ten rounds.
 */
using System;

using SeltaVel.Core.DataSources.Scales;

namespace SeltaVel.Core.Maths
{
    public class IntersectionFinder
    {
        public IntersectionFinder(Func<double, double> fnXGetYToTest, Func<double, double> fnXGetYReference)
        {
            this.fnXGetYToTest = fnXGetYToTest;
            this.fnXGetYReference = fnXGetYReference;
        }

        public double Find(double min, double max)
        {
            LinScale scale = new LinScale(min, max, this._intervals);
            // Each round narrows the window to one interval of the previous scale, so the result
            // is the lower bound of the last window, not the exact crossing.
            for (int i = 0; i < 10; i++)
            {
                min = this._find(scale);
                max = min + scale.Interval;
                scale = new LinScale(min, max, this._intervals);
            }
            return min;
        }

        private double _find(IScale scale)
        {
            for (int i = 0; i < scale.Xs.Length; i++)
            {
                double num = this.fnXGetYToTest(scale.Xs[i]);
                double num2 = this.fnXGetYReference(scale.Xs[i]);
                if (double.IsNaN(num2))
                {
                    throw new ArithmeticException("Nan in ther reference line");
                }
                if (double.IsNaN(num))
                {
                    throw new ArithmeticException("Nan in ther reference line");
                }
                // With StartsLessThan set, the scan stops at the first sample where the tested
                // value is at or below the reference; otherwise it stops at the first sample at or
                // above it.
                if (this.StartsLessThan)
                {
                    if (num <= num2)
                    {
                        // Returning the previous sample keeps the crossing inside the next window,
                        // and Math.Max keeps index 0 when the first sample already matches.
                        return scale.Xs[Math.Max(0, i - 1)];
                    }
                }
                else if (num >= num2)
                {
                    return scale.Xs[Math.Max(0, i - 1)];
                }
            }
            // With no match, Find uses this 0.0 as the next window start.
            return 0.0;
        }

        private Func<double, double> fnXGetYToTest;

        private Func<double, double> fnXGetYReference;

        private int _intervals = 10;

        public bool StartsLessThan = true;
    }
}
