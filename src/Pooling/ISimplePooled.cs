/*
 * A pooled item linked to an ISimplePool rather than an IPool.
 */
namespace SeltaVel.Core.Pooling
{
    public interface ISimplePooled : IBasePooled
    {
        ISimplePool Pool { get; set; }
    }
}
