/*
 * Log priorities run from Info at 0 to Major at 4; NumberOfOptions, at 5, is their count.
 */
namespace SeltaVel.Core.Logger
{
    public enum LogPriority
    {
        Info,
        Event,
        Warning,
        Error,
        Major,
        NumberOfOptions,
    }
}
