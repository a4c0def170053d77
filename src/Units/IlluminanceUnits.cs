/*
 * Illuminance units: lux, lumens per square metre and microlux.
 */
namespace SeltaVel.Core.Units
{
    public enum IlluminanceUnits
    {
        Lux,
        LumenPerMSquared,
        MicroLux
    }
}
