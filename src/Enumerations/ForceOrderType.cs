/*
 * Order kind: constant, follow, or formation.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum ForceOrderType
    {
        Constant,
        Follow,
        Formation
    }
}
