using SeltaVel.Core.Help;

namespace SeltaVel.Core.Maths
{
    /// <summary>
    /// Uniform draws from the shared generator in Aux.
    /// </summary>
    public static class SimpleRNG
    {
        public static double GetUniform(double lo, double hi)
        {
            return Aux.RandomRange(lo, hi);
        }
    }
}
