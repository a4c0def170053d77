/*
 * Whether a block count includes only alive blocks or all blocks.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum BlockCountType
    {
        AliveOnly,
        All
    }
}
