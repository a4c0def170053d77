/*
 * Declares one parameterless action named Pink.
 */
namespace SeltaVel.Core.ChangeControl
{
    public interface IAdder
    {
        void Pink();
    }
}
