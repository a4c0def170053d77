using System;

namespace SeltaVel.Core.DataSources.Scales
{
    public class LogScale : ScaleAbstract
    {
        /// <summary>
        /// Spaces vals points evenly in log10 between low and high, e.g. 1, 100 and 3 give 1, 10,
        /// 100. Both bounds must be positive for the logarithm.
        /// </summary>
        public LogScale(double low, double high, int vals)
        {
            double _low = Math.Log10(low);
            double _high = Math.Log10(high);

            Xs = new double[vals];
            for (int i = 0; i < vals; i++)
                Xs[i] = Math.Pow(10, _low + ((_high - _low) / (vals - 1)) * i);
        }
    }
}
