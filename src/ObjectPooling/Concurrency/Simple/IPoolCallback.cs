/*
 * FinishedWith is called when a pooled object is finished with.
 */
namespace SeltaVel.Core.ObjectPooling.Concurrency.Simple
{
    public interface IPoolCallback
    {
        void FinishedWith();
    }
}
