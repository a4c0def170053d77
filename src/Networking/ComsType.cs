/*
 * Two communication modes: Standard at zero and Transfer at one.
 */
namespace SeltaVel.Core.Networking
{
    public enum ComsType
    {
        Standard,
        Transfer
    }
}
