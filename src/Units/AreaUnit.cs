/*
 * Area units in square metres, square centimetres or square feet.
 */
namespace SeltaVel.Core.Units
{
    public enum AreaUnit
    {
        MetersSquared,
        CmSquared,
        FeetSquared
    }
}
