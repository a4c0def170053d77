/*
 * A pooled item that stores its index in the pool and whether it is active.
 */
namespace SeltaVel.Core.Pooling
{
    public interface IBasePooled
    {
        int IndexInPool { get; set; }

        bool IsActive { get; }
    }
}
