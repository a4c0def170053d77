/*
 * Linear interpolation over paired x and y sample arrays, held by reference without checks.
 * InterpolateAt uses the first non-NaN x to decide the scan direction, walks the pairs to the
 * first point beyond the query, and passes the two neighbours to linear.
 */
namespace SeltaVel.Core.Maths
{

    public class Interpolation : IInterpolation
    {
        public Interpolation(double[] xs, double[] ys)
        {
            this._Xs = xs;
            this._Ys = ys;
        }

        public double InterpolateAt(double x)
        {
            // useLess is set when the first non-NaN x is at or below the query, so the scan looks
            // for the first x above it; otherwise it looks for the first x below it.
            bool useLess = false;
            int num;

            for (num = 0; num < this._Xs.Length; ++num)
            {
                if (!double.IsNaN(this._Xs[num]))
                {
                    if (this._Xs[num] <= x)
                        useLess = true;
                    break;
                }
            }

            if (_Xs[0] == x)
                return _Ys[0];
            for (num = 1; num < _Xs.Length; ++num)
            {
                if (!double.IsNaN(this._Xs[num]) && !double.IsNaN(this._Ys[num]))
                {
                    if (_Xs[num] == x)
                        return _Ys[num];
                    if (useLess)
                    {
                        if (_Xs[num] > x)
                            return Interpolation.linear(_Xs[num - 1], _Xs[num], _Ys[num - 1], _Ys[num], x);
                    }
                    else if (_Xs[num] < x)
                        return Interpolation.linear(_Xs[num - 1], _Xs[num], _Ys[num - 1], _Ys[num], x);
                }
            }
            // Returned when no pair matches or brackets the query, such as a query outside the
            // sampled range.
            return 0.0;
        }

        public double this[double x]
        {
            get
            {
                return this.InterpolateAt(x);
            }
        }

        public static double linear(double x0, double x1, double y0, double y1, double x)
        {
            if (x1 - x0 == 0.0)
                return (y0 + y1) / 2.0;
            // For x0=0, x1=2, y0=1, y1=5 and x=1, this gives 1 + 1*4/2 = 3.
            return y0 + (x - x0) * (y1 - y0) / (x1 - x0);
        }

        private double[] _Xs;

        private double[] _Ys;
    }
}
