/*
 * Integrates sampled data with a left Riemann sum: each y is multiplied by the gap to the next x.
 * The constructor runs this once, so Integral is set on creation.
 */
using System;

namespace SeltaVel.Core.Maths
{
    public class DataIntegration
    {

        public double Integral { get; private set; }

        private double[] _x;
        private double[] _y;

        public DataIntegration(double[] x, double[] y, int startIndex, double endWhen)
        {
            _x = x;
            _y = y;
            Integrate(startIndex, endWhen);
        }

        public double Integrate(int index, double endWhen)
        {
            double result = 0;
            double lastX = _x[index];
            
            // The loop ends only once x reaches or passes endWhen, so the last width can go past
            // it. For example, x 0,1,2 with y 3,5 from index 0 to 2 gives 3+5=8.
            while (lastX < endWhen)
            {
                double y = _y[index++];
                if(double.IsNaN(y))
                {
                    throw new NotSupportedException("Nan found");
                }
                result += y * (_x[index] - lastX);
                lastX = _x[index];
            }

            Integral = result;
            return Integral;
        }

    }
}
