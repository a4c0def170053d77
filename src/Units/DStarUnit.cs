/*
 * Detectivity units in centimetre or metre root-hertz per watt.
 */
namespace SeltaVel.Core.Units
{
    /// <summary>
    /// https://www.newport.com/n/detectivity-d-and-d-star
    /// </summary>
    public enum DStarUnit
    {
        Cm_SqrtHz_PerWatt,
        M_SqrtHz_PerWatt
    }
}
