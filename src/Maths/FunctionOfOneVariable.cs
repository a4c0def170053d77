/*
 * Delegate for any float function of one float variable.
 */
namespace SeltaVel.Core.Maths
{
    public delegate float FunctionOfOneVariable(float x);
}
