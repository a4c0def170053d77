/*
 * Hole material: wood or metal.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Enumerations
{
    public enum HoleType
    {
        Wood,
        Metal
    }
}
