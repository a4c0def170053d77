/*
 * Keeps items as a binary min-heap in a list laid out level by level, so the item the comparer
 * ranks lowest is at index 0. Insert appends and sifts up; Pop and Remove fill the emptied slot
 * with the last item and sift it into place.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
    public class BinaryHeap<T> : PriorityQueueAbstract<T>
    {
        protected List<T> _list = new List<T>();

        public BinaryHeap
            (IComparer<T> comparer = null) : base(comparer) { }

        public override int Count => _list.Count;

        protected void Swap(int i, int j)
        {
            var t = _list[i];
            _list[i] = _list[j];
            _list[j] = t;
        }

        /// <summary>
        /// Index arithmetic for the flat layout: for i = 3 the parent is (3-1)&gt;&gt;1 = 1, the
        /// left child 2*3+1 = 7 and the right child (3+1)&lt;&lt;1 = 8.
        /// </summary>
        protected int Parent(int i) => (i-1) >> 1;
        protected int LChild(int i) => 1 + (i << 1);
        protected int RChild(int i) => (1 + i) << 1;

        protected bool LChildValid(int i) => LChild(i) < Count;
        protected bool RChildValid(int i) => RChild(i) < Count;

        protected bool Ordered(int i, int j) => _comparer.Compare(_list[i], _list[j]) <= 0;
        protected int Smaller(int i, int j) => Ordered(i, j) ? i : j;

        /// <summary>
        /// Returns whichever of i and its existing children is smallest; because Ordered uses
        /// &lt;=, ties keep i, so equal keys never cause a swap.
        /// </summary>
        protected int ProperParent(int i) =>
            RChildValid(i) ? Smaller(Smaller(i, LChild(i)), RChild(i)) :
                LChildValid(i) ? Smaller(i, LChild(i)) :
                    i;

        protected int PercolateDown(int i)
        {
            while (true)
            {
                var properParent = ProperParent(i);

                if (i == properParent)
                    return i;

                Swap(i, properParent);
                i = properParent;
            }
        }

        protected int PercolateUp(int i)
        {
            while (i > 0)
            {
                var parent = Parent(i);

                if (Ordered(parent, i))
                    return i;

                Swap(i, parent);
                i = parent;
            }

            return i;
        }

        public override void Insert(T item)
        {
            _list.Add(item);
            PercolateUp(Count - 1);
        }

        public override bool Pop(out T item)
        {
            if (Count > 0)
            {
                item = _list[0];
                // Moving the last item to the root before removing it keeps the list compact, so
                // RemoveAt works at the end and only the root needs sifting down.
                Swap(0, Count - 1);
                _list.RemoveAt(Count - 1);
                PercolateDown(0);
                return true;
            }

            item = default(T);
            return false;
        }

        public override bool Peek(out T item)
        {
            if (Count > 0)
            {
                item = _list[0];
                return true;
            }

            item = default(T);
            return false;
        }

        public override void Clear()
        {
            _list.Clear();
        }

        /// <summary>
        /// The last item takes the removed item's slot, then moves up or down into place.
        /// </summary>
        public override bool Remove(T item)
        {
            var i = _list.IndexOf(item);
            if (i < 0)
                return false;

            Swap(i, Count - 1);
            _list.RemoveAt(Count - 1);
            // If the removed item was the last, i now equals Count and nothing needs fixing;
            // otherwise the moved item may belong above or below i, so it is sifted up and then
            // down from where it stops.
            if (i < Count)
                PercolateDown(PercolateUp(i));
            return true;
        }
    }
}
