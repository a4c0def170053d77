/*
 * Which block state counts as valid: alive, dead or any.
 */
namespace SeltaVel.Core.Returns
{
    public enum PositionReturnBlockValidRequirement
    {
        Alive,
        Dead,
        Any
    }
}
