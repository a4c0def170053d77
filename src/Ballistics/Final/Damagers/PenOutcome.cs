/*
 * What a penetrator does to a plate: ricochet, lodge, or perforate.
 */
namespace SeltaVel.Core.Ballistics.Final.Damagers
{
    public enum PenOutcome
    {
        Ricochet,
        StuckInPlate,
        Perforated
    }
}
