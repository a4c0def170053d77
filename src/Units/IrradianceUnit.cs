/*
 * Names an irradiance unit; WattsPerMSquare is value zero, so it is the default.
 */
namespace SeltaVel.Core.Units
{
    /// <summary>
    /// 1 WattsPerMSquare is 1000 MiliwattsPerMSquare.
    /// </summary>
    public enum IrradianceUnit
    {
        WattsPerMSquare,
        MiliwattsPerMSquare,
        MicrowattsPerMSquare,
        NanowattsPerMSquare
    }
}
