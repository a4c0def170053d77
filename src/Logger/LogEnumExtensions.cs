namespace SeltaVel.Core.Logger
{
    /// <summary>
    /// Flag tests written as a plain bitwise AND, so that checking a flag does not box the enum
    /// value.
    /// </summary>
    public static class LogEnumExtensions
    {
        /// <summary>
        /// As of C#7.0 this extension method does not involve any garbage, unlike the built in one!
        /// </summary>
        public static bool HasAFlagNoGarbage(this LogOptions value, LogOptions flags)
        {
            // True if any bit of flags is set in value, not only when all of them are set.
            return (value & flags) != 0;
        }


        public static bool HasAFlagNoGarbage(this LogConsumers value, LogConsumers flags)
        {
            return (value & flags) != 0;
        }
    }
}
