/*
 * A poolable object that is bound to a callback, marked as used, and released with an ObjectUsage
 * result.
 */
namespace SeltaVel.Core.ObjectPooling.Concurrency.Simple
{
    public interface IRecyclable
    {
        void Bind(IPoolCallback callback);

        bool InUse { get; }

        ObjectUsage TryRelease();

        void SetUsed();
    }
}
