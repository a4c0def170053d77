/*
 * Kinds of force marker. Most kinds have a Flag variant, but Blueprint has none, and it sits
 * between Fortress and FlagFortress, so a kind and its flag are not always adjacent in value.
 */
namespace SeltaVel.Core.Drawing
{
    public enum ForceMarkerType
    {
        Ship,
        FlagShip,
        Plane,
        FlagPlane,
        Structure,
        FlagStructure,
        Fortress,
        Blueprint,
        FlagFortress,
        Land,
        FlagLand,
        AllTerrain,
        FlagAllTerrain
    }
}
