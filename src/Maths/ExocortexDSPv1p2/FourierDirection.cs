/*
 * Forward and backward transform directions, stored as signed values 1 and -1.
 */
namespace SeltaVel.Core.Maths.ExocortexDSPv1p2
{
    public enum FourierDirection
    {
        Forward = 1,
        Backward = -1
    }
}
