namespace SeltaVel.Core.Units
{
    /// <summary>
    /// 1 CubicMetersPerSecond is 1000 LitresPerSecond.
    /// </summary>
    public enum VolumeRateUnit
    {
        CubicMetersPerSecond,
        LitresPerSecond
    }
}
