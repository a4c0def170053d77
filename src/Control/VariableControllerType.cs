/*
 * Chooses a default, PID, or no controller. Each member is numbered explicitly.
 */
namespace SeltaVel.Core.Control
{
    public enum VariableControllerType
    {
        Default = 0,
        Pid = 1,
        None = 2
    }
}
