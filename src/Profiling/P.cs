namespace SeltaVel.Profiling
{
    /// <summary>
    /// The profiler's switch. Call sites check Active before Start and Finish, so nothing is timed
    /// while it is false (the default). Entry.TestReset sets it back to false.
    /// </summary>
    public static class P
    {
        public static bool Active { get; set; }
    }
}
