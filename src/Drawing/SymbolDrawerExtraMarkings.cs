/*
 * An optional extra marking: none, a bounding box, or a screen-space bounding box.
 */
namespace SeltaVel.Core.Drawing
{
    public enum SymbolDrawerExtraMarkings
    {
        None,
        BoundingBox,
        BoundingBoxScreenSpace
    }
}
