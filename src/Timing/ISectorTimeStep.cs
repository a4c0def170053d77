using SeltaVel.Core.Units;

namespace SeltaVel.Core.Timing
{
    /// <summary>
    /// Adds sector selection and the time adjuster for that sector.
    /// </summary>
    public interface ISectorTimeStep : ITimer
    {
        /// <summary>
        /// Returns the underlying time withouth any of the fluffy slow down or time compression.
        /// </summary>
        Time PhysicalDeltaTime { get; }

        SectorSelection Selection { get; }

        /// <summary>
        /// CurrentSector and BackgroundSector are separate flags for the two selections.
        /// </summary>
        bool CurrentSector { get; }

        bool BackgroundSector { get; }

        ITimeAdjuster OurSector { get; }
    }
}
