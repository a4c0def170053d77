/*
 * Conductance units, by water-vapour volume or by grams per year per torr.
 */
namespace SeltaVel.Core.Units
{
    public enum ConductanceUnit
    {
        WaterVaporDensityCubicCentimeter_Per_SecTorr,
        Grams_Per_YearTorr
    }
}
