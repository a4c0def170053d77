namespace SeltaVel.Core.Enumerations
{
    /// <summary>
    /// Helper methods for enumeration types which are flags.
    /// </summary>
    public static class EnumsExtensions
    {
        /// <summary>
        /// True if any of the given flags is set, not all of them. Using &amp; directly avoids the
        /// boxing that Enum.HasFlag causes.
        /// </summary>
        public static bool HasAFlagNoGarbage(this ResourceType value, ResourceType flags)
        {
            return (value & flags) != 0;
        }
    }
}
