using System;

namespace SeltaVel.Core.Maths
{
    /// <summary>
    /// Bracketing root finders for functions of one variable.
    /// </summary>
    public static class RootFinding
    {
        /// <summary>
        /// Shared by every caller; a caller that changes it changes it for all.
        /// </summary>
        public static int maxIterations = 100;

        /// <summary>
        /// Brent's method on [lo, hi]: inverse quadratic or secant steps, falling back to bisection
        /// whenever they would not shrink the bracket fast enough. f(lo) and f(hi) must differ in
        /// sign, otherwise BothPositive or BothNegative is returned and root is the end nearer
        /// zero. Stops with Success once the bracket is within tol, or with MaxIterations (root
        /// then holds the best estimate so far). fAtRoot is f evaluated at root.
        /// </summary>
        public static RootFindReturn Brent(FunctionOfOneVariable f, out float root, float lo, float hi, float tol, out int iterations, out float fAtRoot)
        {
            double a = lo, b = hi;
            double fa = f(lo), fb = f(hi);
            iterations = 0;

            if (fa * fb > 0)
            {
                bool aNearer = Math.Abs(fa) < Math.Abs(fb);
                root = aNearer ? lo : hi;
                fAtRoot = (float) (aNearer ? fa : fb);
                return fa > 0 ? RootFindReturn.BothPositive : RootFindReturn.BothNegative;
            }

            // b is the best estimate, c the other end of the bracket and a the previous b.
            double c = b, fc = fb;
            double d = b - a, e = d;

            while (iterations < maxIterations)
            {
                iterations++;

                if (fb * fc > 0)
                {
                    c = a;
                    fc = fa;
                    d = e = b - a;
                }

                if (Math.Abs(fc) < Math.Abs(fb))
                {
                    a = b; b = c; c = a;
                    fa = fb; fb = fc; fc = fa;
                }

                double tol1 = 2 * 1e-7 * Math.Abs(b) + 0.5 * tol;
                double m = 0.5 * (c - b);

                if (Math.Abs(m) <= tol1 || fb == 0)
                {
                    root = (float) b;
                    fAtRoot = (float) fb;
                    return RootFindReturn.Success;
                }

                if (Math.Abs(e) >= tol1 && Math.Abs(fa) > Math.Abs(fb))
                {
                    double p, q;
                    double s = fb / fa;
                    if (a == c)
                    {
                        // Secant step.
                        p = 2 * m * s;
                        q = 1 - s;
                    }
                    else
                    {
                        // Inverse quadratic interpolation through a, b and c.
                        double r = fb / fc;
                        q = fa / fc;
                        p = s * (2 * m * q * (q - r) - (b - a) * (r - 1));
                        q = (q - 1) * (r - 1) * (s - 1);
                    }

                    if (p > 0) q = -q;
                    else p = -p;

                    if (2 * p < Math.Min(3 * m * q - Math.Abs(tol1 * q), Math.Abs(e * q)))
                    {
                        e = d;
                        d = p / q;
                    }
                    else
                    {
                        d = m;
                        e = m;
                    }
                }
                else
                {
                    d = m;
                    e = m;
                }

                a = b;
                fa = fb;
                b += Math.Abs(d) > tol1 ? d : (m > 0 ? tol1 : -tol1);
                fb = f((float) b);
            }

            root = (float) b;
            fAtRoot = (float) fb;
            return RootFindReturn.MaxIterations;
        }
    }
}
