/*
 * Collision avoidance is off, applies against friendly units only, or applies against all.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum CollisionAvoidType
    {
        Off,
        Friendly,
        All
    }
}
