/*
 * List kept in CompareTo order lazily: changes set a dirty flag, and each read that depends on
 * order sorts first. Items point back to the list holding them through ParentSortedList, so an
 * item whose sort key changes can call Updated to mark the list for sorting.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
    public interface ISortedListItem<T> : IComparable<T> { ISortedListRestricted ParentSortedList { get; set; }}

    public interface ISortedListRestricted
    {
        void Updated();
        void Updated(int index);
    }

    public class SortedList<T> : IList<T>, ISortedListRestricted where T : ISortedListItem<T>
    {
        private readonly List<T> list = new List<T>();
        private bool dirty = false;

        public IEnumerator<T> GetEnumerator()
        {
            EnsureSorted();
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            EnsureSorted();
            return ((IEnumerable) list).GetEnumerator();
        }

        public void Add(T item)
        {
            // Appends and marks dirty; sorting waits for the next ordered read.
            if(item != null) item.ParentSortedList = this;
            list.Add(item);
            dirty = true;
        }

        public void Clear()
        {
            list.Clear();
        }

        public bool Contains(T item)
        {
            // Goes through BinarySearch, so an item counts as present when one compares equal to
            // it, not when Equals holds.
            return BinarySearch(item) >= 0;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // Copies the backing order as it stands, without sorting first.
            list.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            if(item != null) item.ParentSortedList = null;
            return list.Remove(item);
        }

        public int Count { get => list.Count; }

        public bool IsReadOnly { get => false; }

        public int IndexOf(T item)
        {
            // Sorts first, so the index matches the one the indexer uses.
            EnsureSorted();
            return list.IndexOf(item);
        }

        public int BinarySearch(T item)
        {
            EnsureSorted();
            return list.BinarySearch(item);
        }

        public void Insert(int index, T item)
        {
            if(item != null) item.ParentSortedList = this;
            list.Insert(index, item);
            // Marks dirty only if the new item is out of order with a neighbour: in 1, 3, 5,
            // Insert(1, 4) gives 1, 4, 3, 5 and sets dirty, while Insert(1, 2) stays clean.
            Updated(index);
        }

        public void RemoveAt(int index)
        {
            EnsureSorted();
            list.RemoveAt(index);
        }

        public T this[int index]
        {
            get
            {
                EnsureSorted();
                return list[index];
            }
            set
            {
                EnsureSorted();
                if(list[index] != null) list[index].ParentSortedList = null;
                if(value != null) value.ParentSortedList = this;
                list[index] = value;
                Updated(index);
            }
        }

        private void EnsureSorted()
        {
            if (dirty)
            {
                // List.Sort is not stable, so items that compare equal may swap places.
                list.Sort();
                dirty = false;
            }
        }


        public void Updated(int index)
        {
            // Reads the backing list directly, so index is a position there; an out-of-order pair
            // on either side marks the list dirty.
            if ((index > 0  &&  list[index - 1].CompareTo(list[index]) > 0)  ||  (index + 1 < Count  &&  list[index].CompareTo(list[index + 1]) > 0))
            {
                dirty = true;
            }
        }

        public void Updated()
        {
            dirty = true;
        }
    }
}
