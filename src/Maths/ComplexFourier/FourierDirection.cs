/*
 * Transform direction for the complex Fourier code, stored as 1 or -1.
 */
namespace SeltaVel.Core.Maths.ComplexFourier
{
    public enum FourierDirection
    {
        Forward = 1,
        Backward = -1
    }
}
