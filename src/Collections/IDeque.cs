/*
 * A double-ended queue with push, pop and peek at either end, plus a count.
 */
namespace SeltaVel.Core.Collections
{
    public interface IDeque<T>
    {
        void PushFront( T item );

        void PushBack( T item );

        T PopFront();

        T PopBack();

        T PeekFront();

        T PeekBack();

        int Count { get; }
    }
}
