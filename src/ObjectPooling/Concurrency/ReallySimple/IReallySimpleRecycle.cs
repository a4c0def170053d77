/*
 * Returns an object for reuse; calledProperly is true when it is omitted.
 */
namespace SeltaVel.Core.ObjectPooling.Concurrency.ReallySimple
{
    public interface IReallySimpleRecycle
    {
        void Recycle(bool calledProperly = true);
    }
}
