/*
 * A pooled item that also holds a settable reference to its IPool.
 */
namespace SeltaVel.Core.Pooling
{
    public interface IPooled : IBasePooled
    {
        IPool Pool { get; set; }
    }
}
