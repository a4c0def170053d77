using System;

namespace SeltaVel.Core.DataSources.Scales
{
    public class LinScale : ScaleAbstract
    {
        /// <summary>
        /// Creates a Linear Scale where the points are equal distant
        /// </summary>
        /// <param name="low">The minimum on the scale</param>
        /// <param name="high">The maximum on the scale</param>
        /// <param name="vals">The number of elements that comprise the scale</param>
        /// <returns></returns>
        public static double[] LinSpaced(double low, double high, int vals)
        {
            // Builds a full scale and keeps only its points.
            LinScale x = new LinScale(low, high, vals);

            return x.Xs;
        }
        
        /// <summary>
        /// Changes all the values on the scale so that now there is a zero value (the element closest to zero)
        /// </summary>
        public void ZeroAnElement()
        {
            double min = double.PositiveInfinity;                        //The smallest value
            double val = 0.0;                                            //The value at the current i-Element
            int id = 0;                                                  //The i-Element (the index)

            // Finds the element with the smallest absolute value. On a tie the first one wins
            // because the test is strict.
            for (int i = 0; i < Elements; i++)                           // for all elements
            {
                val = Math.Abs(Xs[i]);                                                            // get the value
                if (val < min) { min = val; id = i;  }                                            // if it's lower than the old min, replace it
            }                                                            // end for

            ZeroAnElement(id);                                              // reduce to the i-th element

        }

        /// <summary>
        /// Changes all the values on the scale so that now there is a zero value (the selected element)
        /// </summary>
        public void ZeroAnElement(int iElement)
        {
            // The value is read once before the loop, so the chosen element itself ends at exactly
            // zero. With {-1.5, -0.5, 0.5} and index 1, the scale becomes {-1, 0, 1}.
            double zero = Xs[iElement];                                      // the value we want to make zero i.e. Call it 'x'

            for (int i = 0; i < Elements; i++)                           // For all of the elements in the scale
            {
                Xs[i] -= zero;                                                  // subtract 'x' from it, so that x = 0
            }                                                            // end

        }


        public LinScale(double low, double high, int vals)
        {
            Xs = new double[vals];

            // Equal bounds fill every point with low and skip the step division.
            if(low == high)
            {
                for (int i = 0; i < vals; i++)
                    Xs[i] = low;
            }
            else
            {
                // Each point is computed from low instead of adding the step repeatedly, so
                // rounding does not build up. With low 0, high 1 and vals 5 the points are 0,
                // 0.25, 0.5, 0.75, 1.
                for (int i = 0; i < vals; i++)
                    Xs[i] = low + ((high - low) / (vals - 1)) * i;

                // Requires the last point to land on high within 1e-10.
                if (!(Math.Abs(Xs[vals - 1] - high) <= 0.0000000001))
                    throw new ArithmeticException("Scale incorrect");

            }

            // A single-point scale keeps Interval at 0.
            if (vals > 1)
            Interval = Xs[1] - Xs[0];
        }

        /// <summary>
        /// One point per integer from low to high inclusive, so 2 to 5 gives 2, 3, 4, 5 with
        /// Interval 1.
        /// </summary>
        public LinScale(int low, int high)
        {
            int vals = high - low + 1;
            Xs = new double[vals];

            for (int i = 0; i < vals; i++)
                Xs[i] = low + i;

            if (Math.Abs(Xs[vals - 1] - high) > 0.0000000001)
                throw new ArithmeticException("Scale incorrect");

            Interval = 1;
        }
    }
}
