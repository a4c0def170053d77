/*
 * Cleanup scope: Off, Ai, All, or AllHeartStone.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Enumerations
{
    public enum ConstructableCleanUp
    {
        Off,
        Ai,
        All,
        AllHeartStone
    }
}
