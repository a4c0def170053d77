/*
 * Lets the typed trapezoidal integrator run over Time values by mapping each arithmetic step onto
 * Time operators.
 */
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Maths
{
    public class TimeIntegrator : IntegrationTyped<Time>
    {

        public TimeIntegrator(System.Func<Time, double> fnXGetY) : base(fnXGetY)
        {
        }

        protected override Time Divide(Time a, int k)
        {
            // The int is cast to double to use Time's division by a double.
            return a / (double)k;
        }

        protected override Time Min(Time a, Time b)
        {
            return Time.Min(a, b);
        }

        protected override Time Minus(Time a, Time b)
        {
            return a - b;
        }

        protected override double Multiply(double a, Time b)
        {
            // The weighted sum is scaled by the chunk length in seconds, so the result is in
            // integrand units times seconds.
            return a * b.Seconds;
        }

        protected override Time Plus(Time a, Time b)
        {
            return a + b;
        }
    }
}
