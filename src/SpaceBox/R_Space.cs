/*
 * Static registry of the space backdrop materials: one for the space box, three star field
 * materials and three nebula particle materials, each fetched through a MaterialLoader by its
 * resource path.
 */
using SeltaVel.Core.ResourceAccess;

namespace SeltaVel.Core.SpaceBox
{
    public static class R_Space
    {
        public static MaterialLoader SpaceBox = new MaterialLoader("R_Space/SpaceBox", true);

        public static MaterialLoader[] StarFields = {
            new MaterialLoader("R_Space/Star-1", true),
            new MaterialLoader("R_Space/Star-2", true),
            new MaterialLoader("R_Space/Star-3", true)
        };

        public static MaterialLoader[] Nebulae = {
            new MaterialLoader("R_Space/Nebulae Particle-1", true),
            new MaterialLoader("R_Space/Nebulae Particle-2", true),
            new MaterialLoader("R_Space/Nebulae Particle-3", true)
        };
    }
}
