/*
 * Numerically integrates a function with the trapezoidal rule over evenly spaced samples. The
 * typed variant repeats the same steps for any x type, leaving the arithmetic to subclasses. Each
 * call stores its result in Integral and also returns it.
 */
using System;

namespace SeltaVel.Core.Maths
{
    public class Integration
    {
        

        public double Integral { get; private set; }

        public Func<double, double> fnXGetY { get; private set; }

        public Integration(Func<double, double> fnXGetY)
        {
            this.fnXGetY = fnXGetY;
            
        }

        public double Integrate(double lower, double upper, int intervals = 1000)
        {
            // The count is of sample points, not intervals, so there are one fewer gaps. For
            // example, 0 to 1 with 3 samples gives a chunk of 0.5 at x = 0, 0.5 and 1.
            double chunk = (upper - lower) / (intervals - 1);
            double result = 0;
            double x = lower;

            for (int i = 0; i < intervals; i++)
            {
                double y = fnXGetY(x);
                if (double.IsNaN(y))
                {
                    throw new NotSupportedException("Nan found");
                }
                // Trapezoid weights are half for the two end samples and whole for the rest, so
                // (0.5f(0) + f(0.5) + 0.5f(1)) times 0.5.
                result += y * ((i == 0 || i == intervals-1) ? 0.5 : 1);
                x += chunk;
                // Clamps x so that rounding drift in the repeated additions cannot push the last
                // sample past upper.
                x = Math.Min(x, upper);
            }

            result *= chunk;
            Integral = result;

            return Integral;
        }

    }

    public abstract class IntegrationTyped<T>
    {
        protected abstract T Minus(T a, T b);
        protected abstract T Divide(T a, int k);
        protected abstract T Plus(T a, T b);
        protected abstract T Min(T a, T b);
        protected abstract double Multiply(double a, T b);

        public double Integral { get; private set; }

        public Func<T, double> fnXGetY { get; private set; }

        public IntegrationTyped(Func<T, double> fnXGetY)
        {
            this.fnXGetY = fnXGetY;
        }

        public double Integrate(T lower, T upper, int intervals = 1000)
        {
            T chunk = Divide(Minus(upper, lower), (intervals - 1));
            double result = 0;
            T x = lower;

            for (int i = 0; i < intervals; i++)
            {
                double y = fnXGetY(x);
                if(double.IsNaN(y))
                {
                    throw new NotSupportedException("Nan found");
                }
                // The weighted sum is a plain double, and only the final scale by chunk needs the
                // subclass to turn T into a number.
                result += y * ((i == 0 || i == intervals - 1) ? 0.5 : 1);
                x = Plus(x, chunk);
                x = Min(x, upper);
            }

            result = Multiply(result, chunk);
            Integral = result;

            return Integral;
        }

    }

}
