/*
 * Describes a buoyancy calculation that starts when needed from a water-level finder, can be
 * stopped, exposes its elements, and cleans up on destroy.
 */
using System.Collections.Generic;
using SeltaVel.Core.SeaSurface;

namespace SeltaVel.Core.Buoyancy
{
    public interface IBuoyancyCalculator
    {
        void KickOffIfNeccessary( ILocalWaterLevelFinder waterLevel );

        void Stop();

        List<BuoyancyElement> Bits { get; }

        BuoyancyCalculationType CalculationType { get; }

        void CleanUpOnDestroy();
    }
}
