/*
 * Density units, with kilograms per cubic metre as the zero default.
 */
namespace SeltaVel.Core.Units
{
    public enum DensityUnit
    {
        KgPerMeterCubed,
        ugPerCM3,
        gPerCM3,
        gPerMeterCubed
    }
}
