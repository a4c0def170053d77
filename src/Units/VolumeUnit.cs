namespace SeltaVel.Core.Units
{
    /// <summary>
    /// 1 M3 is 1000 Litre, 1000000 cM3 or 1000000000 mM3.
    /// </summary>
    public enum VolumeUnit
    {
        M3,
        cM3,
        mM3,
        Litre
    }
}
