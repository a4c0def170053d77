/*
 * Cost-scope and group enums, plus ResourceType flags.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum ResourceCostType
    {
        AliveOnly,
        All
    }

    public enum ResourceGroupType
    {
        Misc,
        Ammo,
        Fuel
    }

    /// <summary>
    /// The members are powers of two, so they combine: Raw | Fuel is 17.
    /// </summary>
    [System.Flags]
    public enum ResourceType
    {
        None = 0,
        Raw = 1,
        Convertable = 2,
        UsedForConstruction = 4,
        Ammo = 8,
        Fuel = 16
    }
}
