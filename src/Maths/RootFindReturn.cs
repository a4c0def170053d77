/*
 * Result of a root find: both values positive, both negative, success, or the iteration limit
 * reached.
 */
namespace SeltaVel.Core.Maths
{
    public enum RootFindReturn
    {
        BothPositive,
        BothNegative,
        Success,
        MaxIterations
    }
}
