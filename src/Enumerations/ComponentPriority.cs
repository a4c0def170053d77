/*
 * PrimarySecondaryPlate is the only priority defined.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum ComponentPriority
    {
        PrimarySecondaryPlate
    }
}
