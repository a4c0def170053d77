/*
 * Electric current units; amperes is the only member.
 */
namespace SeltaVel.Core.Units
{
    public enum CurrentUnit
    {
        Amp
    }
}
