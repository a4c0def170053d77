/*
 * A priority queue whose Pop, Peek and Remove report success through their bool result.
 */
namespace SeltaVel.Core.Collections
{
    public interface IPriorityQueue<T>
    {
        int Count
        {
            get;
        }

        void Insert( T item );
        bool Pop( out T item );
        bool Peek( out T item );
        bool Remove( T item );
        void Clear();
    }

}
