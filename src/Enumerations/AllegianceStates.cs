/*
 * Three two-way settings: map access, avatar damage, and avatar availability.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum AccessToMap
    {
        Enabled,
        Disabled
    }

    public enum AvatarDamage
    {
        Full,
        Off
    }

    public enum AvatarAvailability
    {
        All,
        None
    }
}
