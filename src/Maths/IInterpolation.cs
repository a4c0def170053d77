namespace SeltaVel.Core.Maths
{
    /// <summary>
    /// Same signature as a function of one variable... Just in practice have this in the original scale, with y offset
    /// </summary>
    public interface IInterpolation
    {
        /// <summary>
        /// Takes x in the original scale and returns y, offset included.
        /// </summary>
        double InterpolateAt(double x);
    }
}
