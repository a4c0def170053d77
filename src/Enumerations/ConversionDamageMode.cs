/*
 * On conversion, damage is ignored, forced, or retained.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum ConversionDamageMode
    {
        IgnoreDamage,
        ForceDamage,
        RetainDamage
    }
}
