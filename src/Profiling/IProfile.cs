namespace SeltaVel.Profiling
{
    /// <summary>
    /// A named timer. Each Start/Finish pair adds one sample of the time between them.
    /// </summary>
    public interface IProfile
    {
        string Name { get; }

        /// <summary>
        /// Returns the start on the profiler clock, in milliseconds. The clock wraps every 65536
        /// ms, so only hand the value back to Finish(float).
        /// </summary>
        float Start();

        /// <summary>
        /// Ends the sample begun by the last Start on this profile; does nothing if there is none.
        /// </summary>
        void Finish();

        /// <summary>
        /// Ends a sample begun at the value Start returned, so one profile can time overlapping
        /// samples. A negative value means the same as Finish().
        /// </summary>
        void Finish(float start);

        int Count { get; }
        double TotalMilliseconds { get; }
    }
}
