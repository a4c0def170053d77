namespace SeltaVel.Core.Units
{
    /// <summary>
    /// Events per time: 1 PerMinute is 1/60 PerSecond; PerMonth counts 4 weeks, PerYear 365 days.
    /// </summary>
    public enum RateUnit
    {
        PerSecond,
        PerMicroSecond,
        PerMiliSecond,
        PerMinute,
        PerHour,
        PerDay,
        PerWeek,
        PerMonth,
        PerYear
    }
}
