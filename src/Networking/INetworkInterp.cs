/*
 * Computes the current State from a client State for network interpolation.
 */
namespace SeltaVel.Core.Networking
{
    public interface INetworkInterp
    {
        State CalculateStateNow(State clientState);
    }
}
