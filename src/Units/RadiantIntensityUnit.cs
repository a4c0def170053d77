/*
 * Lists radiant intensity units based on watts per steradian, and each later member is a thousand
 * times smaller than the one before.
 */
namespace SeltaVel.Core.Units
{
    /// <summary>
    /// 1 WattsPerSteradian is 1000 MiliwattsPerSteradian.
    /// </summary>
    public enum RadiantIntensityUnit
    {
        WattsPerSteradian,
        MiliwattsPerSteradian,
        MicrowattsPerSteradian,
        NanowattsPerSteradian
    }
}
