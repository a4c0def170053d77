using System.Collections.Generic;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.SeaSurface
{
    /// <summary>
    /// Water level lookups for local positions, with a possibly-in-water flag and an upper bound.
    /// </summary>
    public interface ILocalWaterLevelFinder
    {
        /// <summary>
        /// Takes a full local position; the other overload takes only x and z.
        /// </summary>
        float GetWaterLevel(Vector3i localPosition);
        /// <summary>
        /// average level about the point
        /// </summary>
        float GetWaterLevel(int x, int z);

        /// <summary>
        /// Settable here and also passed to UpdateAll, so either route can change it.
        /// </summary>
        bool IsPossiblyInWater { get; set; }

        /// <summary>
        /// Read-only, so callers cannot change the factor through this interface.
        /// </summary>
        int DownsamplingFactor { get; }

        /// <summary>
        /// Returns the highest possible water height with regards to the stored structure. Combines the build and waves heights and then adds the sine range.
        /// </summary>
        float MaximumWaterLevel { get; }
    }

    /// <summary>
    /// Adds bulk update and cleanup for position lists of type T.
    /// </summary>
    public interface ILocalWaterLevelFinderPlus<T> : ILocalWaterLevelFinder
    {
        /// <summary>
        /// Takes the flag, the positions and the calculation parameters together in one call.
        /// </summary>
        void UpdateAll(bool isPossiblyInWater, List<T> localPositions, CalculationParameters parameters);
        void CleanUp();
    }
}
