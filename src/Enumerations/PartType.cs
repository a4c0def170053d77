/*
 * Part kind: default, rotating, movable, or plate.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum PartType
    {
        Default,
        Rotating,
        Movable,
        Plate
    }
}
