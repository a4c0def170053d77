namespace SeltaVel.Core.Units
{
    /// <summary>
    /// 1 Hours is 3600 Seconds, 1 Days is 86400 Seconds, and 1 Years is 365 Days.
    /// </summary>
    public enum TimeUnit
    {
        Seconds,
        MicroSeconds,
        MiliSeconds,
        Years,
        Days,
        Hours
    }
}
