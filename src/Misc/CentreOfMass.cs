/*
 * Returns the value-weighted mean x and y index of a 2D array, each being the sum of value times
 * index divided by the sum of all values.
 */
using SeltaVel.Core.Arrays;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.Misc
{
    public class CentreOfMass
    {
        public Vector2d FindCentreOfMass(IArray<double> array)
        {

            double sumxpi=array.SumFn((double v, int x, int y) => v * x);
            double sumypi = array.SumFn((double v, int x, int y) => v * y);
            double sumpi = array.SumFn((double t) => t);

            // A total of zero gives non-finite coordinates, since double division does not throw.
            double xHat = sumxpi / sumpi;
            double yHat = sumypi / sumpi;

            Vector2d centre = new Vector2d(xHat, yHat);
            return centre;
        }
    }
}
