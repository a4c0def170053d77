/*
 * Exposes whether an object is valid.
 */
namespace SeltaVel.Core
{
    public interface IValid
    {
        bool IsValid { get; }
    }
}
