/*
 * Which construct point a position return refers to; Position is the zero default.
 */
namespace SeltaVel.Core.Returns
{
    public enum PositionReturnConstructReferenceSelection
    {
        Position,
        CenterOfMass,
        MainConstructCenterOfMass,
        Portal
    }
}
