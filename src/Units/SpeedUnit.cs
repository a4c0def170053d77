namespace SeltaVel.Core.Units
{
    /// <summary>
    /// 1 Knots is about 0.5144 MetresPerSecond; 1 KmPerSecond is 1000 MetresPerSecond.
    /// </summary>
    public enum SpeedUnit
    {
        MetresPerSecond,
        Knots,
        FeetPerSecond,
        KmPerSecond
    }
}
