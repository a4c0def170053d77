/*
 * The four compass directions, plus Origin as a fifth option.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Enumerations
{
    public enum CompassPoint
    {
        North,
        East,
        South,
        West,
        Origin
    }
}
