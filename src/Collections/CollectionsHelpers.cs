/*
 * Extension helpers for lists and dictionaries, plus an allocation-free struct enumerator over any
 * IList.
 */
using System.Collections;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
    public static class CollectionsHelpers
    {
        public static void Resize<T>(this List<T> listToResize, int size, bool forceClear = false,
            T defaultElement = default(T))
        {
            var count = listToResize.Count;

            var delta = size - count;
            if (delta < 0)
            {
                listToResize.RemoveRange(size, -delta);
                count = size;
            }
            else if (delta > 0)
            {
                // Raising Capacity once before the loop avoids repeated reallocation as items are
                // added.
                if (size > listToResize.Capacity)
                    listToResize.Capacity = size;

                for (int i = 0; i < delta; i++)
                {
                    listToResize.Add(defaultElement);
                }
            }

            // Only the slots that existed before growing, or survived shrinking, are overwritten,
            // since added slots already hold defaultElement: a 5-item list resized to 8 rewrites
            // indexes 0-4 and appends 5-7.
            if (forceClear)
            {
                for (int i = 0; i < count; i++)
                {
                    listToResize[i] = defaultElement;
                }
            }
        }

        public static Dictionary<T2, T1> Reversed<T1, T2>(this IDictionary<T1, T2> dict, out int lost)
        {
            var toReturn = new Dictionary<T2, T1>(dict.Count);
            lost = 0;
            // Null values and values already seen are skipped and counted, so the first pair met
            // for a value wins: {a:1, b:1, c:null} gives {1:a} with lost = 2 when enumerated in
            // that order.
            foreach (var kvp in dict)
                if (kvp.Value == null || toReturn.ContainsKey(kvp.Value))
                    lost++;
                else
                    toReturn.Add(kvp.Value, kvp.Key);

            return toReturn;
        }

        /// <summary>
        /// Returning the list typed as TList lets callers chain the call without losing the
        /// concrete type.
        /// </summary>
        public static TList Fill<T, TList>(this TList list, T value) where TList : IList<T>
        {
            for (var i = 0; i < list.Count; i++)
                list[i] = value;
            return list;
        }

        public static T[] Slice<T>(this IList<T> array, int index)
        {
            return Slice(array, index, array.Count - index);
        }

        public static T[] Slice<T>(this IList<T> array, int index, int count)
        {
            // index may equal Count, which with count 0 yields an empty array; for a 5-item list
            // Slice(2) copies items 2-4.
            if (index < 0 || index > array.Count)
                throw new System.ArgumentOutOfRangeException(
                    $"index={index} out of range=[0,{array.Count}]");
            if (count < 0 || count > array.Count - index)
                throw new System.ArgumentOutOfRangeException(
                    $"count={count} out of range=[0,{array.Count - index}]");

            var result = new T[count];
            for (int i = 0; i < count; i++)
                result[i] = array[i + index];
            return result;
        }
    }

    public struct IndexEnumerator<T> : IEnumerator<T>
    {
        private readonly IList<T> _list;
        private int _index;

        public void Reset()
        {
            _index = 0;
        }

        object IEnumerator.Current => Current;

        public T Current { get; private set; }

        public IndexEnumerator(IList<T> list)
        {
            _list = list;
            _index = 0;
            Current = default(T);
        }

        public void Dispose() { }

        public bool MoveNext()
        {
            var localList = _list;

            // The unsigned cast makes a negative index fail the same test as one past the end.
            if ((uint)_index < (uint)_list.Count)
            {
                Current = localList[_index];
                ++_index;
                return true;
            }

            // Parking the index past Count keeps later MoveNext calls returning false; Current
            // keeps the last item it held.
            _index = localList.Count + 1;
            return false;
        }
    }
}
