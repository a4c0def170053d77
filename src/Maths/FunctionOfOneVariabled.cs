/*
 * Double-precision form of the one-variable function delegate.
 */
namespace SeltaVel.Core.Maths
{
    public delegate double FunctionOfOneVariabled(double x);
}
