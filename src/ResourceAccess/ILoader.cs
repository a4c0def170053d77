/*
 * Gets a T directly, or through an out value with a bool for the asynchronous load state.
 */
namespace SeltaVel.Core.ResourceAccess
{
    public interface ILoader<T>
    {
        T Get();
        bool GetIfASyncLoaded(out T loaded);
    }
}
