/*
 * Contracts for local water-level finders: the base interface covers lookups, the cache, the wet
 * flag, the maximum level, cleanup and the downsampling factor, and the generic interface adds
 * UpdateAll for typed position lists.
 */
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Types;

namespace SeltaVel.Core.SeaSurface
{

    public interface ILocalWaterLevelFinderPlus<T> : ILocalWaterLevelFinder
    {
        void UpdateAll(bool isPossiblyInWater, System.Collections.Generic.List<T> localPositions, CalculationParameters parameters);
    }

    public interface ILocalWaterLevelFinder
    {
        float GetWaterLevel(Vector3i localPosition);

        float GetWaterLevel(int x, int z);

        IStorageTwoD<float> WaterLevelArray { get; }

        bool IsPossiblyInWater { get; set; }

        float MaximumWaterLevel { get; }

        void CleanUp();

        int DownsamplingFactor { get; }
    }
}
