/*
 * Whether indices start at zero or at one; ZeroIndex is the default.
 */
namespace SeltaVel.Core.Units
{
    public enum Index
    {
        ZeroIndex,
        OneIndex
    }
}
