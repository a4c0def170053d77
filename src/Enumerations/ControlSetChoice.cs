
/*
 * Lower-case names for six control sets, from air to spin.
 */
namespace SeltaVel.Core.Enumerations
{
    public enum ControlSetChoice
    {
        air,
        waterSimple,
        fortress,
        complex,
        thruster,
        spin
    }
}
