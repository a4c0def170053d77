/*
 * Anything that owns a variable controller exposes it through this interface.
 */
namespace SeltaVel.Core.Control
{
    public interface IVariableControlBlock
    {
        IVariableController Controller { get; }
    }
}
