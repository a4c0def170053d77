using SeltaVel.Core.Units;

namespace SeltaVel.Core.Timing
{
    /// <summary>
    /// Passed down the soil structure to deterine the time delta to be applied this operation. The default call is phyicsy but we pass the structure down to enable time dialation under a number of circumstances
    /// </summary>
    public interface ITimeStep : ITimer
    {
        /// <summary>
        /// Returns a sector time step for the adjuster passed in.
        /// </summary>
        ISectorTimeStep GetSectorTimeStep(ITimeAdjuster s);
    }
}
