/*
 * Base for priority queues that holds the ordering comparer for subclasses; Pop and Peek report
 * through their bool whether an item came back.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
    public abstract class PriorityQueueAbstract<T> : IPriorityQueue<T>
    {
        protected IComparer<T> _comparer;

        public abstract int Count { get; }

        public abstract void Insert(T item);

        public abstract bool Pop(out T item);

        public abstract bool Peek(out T item);

        public abstract bool Remove(T item);

        public abstract void Clear();

        protected PriorityQueueAbstract(IComparer<T> comparer = null)
        {
            if (comparer == null)
            {
                // A null comparer falls back to the type's default ordering, so _comparer is set
                // once construction ends.
                comparer = Comparer<T>.Default;
            }
            _comparer = comparer;
        }
    }
}
