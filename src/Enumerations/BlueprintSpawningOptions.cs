/*
 * Spawning modes: off, precached or full, each damaged or alive, or no new vehicles.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Enumerations
{
    public enum BlueprintSpawningOptions
    {
        Off,
        PrecachedOnlyDamaged,
        PrecachedOnlyAlive,
        FullDamaged,
        FullAlive,
        NoNewVehicles
    }
}
