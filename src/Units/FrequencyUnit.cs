/*
 * Spatial frequency in cycles per milliradian, per radian or per degree.
 */
namespace SeltaVel.Core.Units
{
    public enum FrequencyUnit
    {
        CyPerMrad,
        CyPerRad,
        CyPerDeg
    }
}
