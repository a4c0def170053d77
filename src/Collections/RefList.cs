/*
 * Growable list of structs over a raw array that hands out references to its slots, so callers can
 * change elements in place without copying. The first Count slots are live; later slots keep
 * leftover values unless ClearOnRemove resets removed ones. Only _elements and Count go to JSON.
 * RemoveRange, RemoveAt, RemoveLast and Clear pass each removed element to OnRemove, while
 * enumeration yields copies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SeltaVel.Core.Pooling;
using Newtonsoft.Json;


namespace SeltaVel.Core.Collections
{
    [JsonObject(MemberSerialization.OptIn)]
    public class RefList<T> : IEnumerable<T>, IVersionedInstance where T:struct
    {
        private static readonly IEqualityComparer<T> EqualityComparer = System.Collections.Generic.EqualityComparer<T>.Default;

        public delegate void RefAction(ref T item);

        public delegate bool RefEquals(ref T first, ref T second);

        public RefAction OnRemove = null;


        public bool ClearOnRemove { get; set; } = false;

       
        [JsonProperty]
        private T[] _elements = new T[0];

        [JsonProperty]
        public int Count { get; private set; } = 0;

        public ref T this[int index]
        {
            get
            {
                if (index >= 0 && index < Count)
                {
                    // A ref taken here points into the current array; once an Add grows it, writes
                    // through that ref no longer reach the list.
                    return ref _elements[index];
                }

                throw new IndexOutOfRangeException();
            }
        }

        public ref T Add()
        {
            EnsureCapacity(Count + 1);

            // The new slot is not reset: it may still hold a removed element's value unless
            // ClearOnRemove was set at that removal.
            Count++;

            return ref this[Count - 1];
        }

        public void Add(T t)
        {
            EnsureCapacity(Count + 1);

            _elements[Count] = t;

            Count++;
        }

        public void Add(ref T t)
        {
            EnsureCapacity(Count + 1);

            _elements[Count] = t;

            Count++;
        }

        private void EnsureCapacity(int capacity)
        {
            if ((uint)_elements.Length < capacity)
            {
                // Doubles the larger of length and request: an empty list grows to 2 on its first
                // Add, then to 6 on the third.
                var newCapacity = Math.Max(_elements.Length, capacity) * 2;

                var newArray = new T[newCapacity];

                // Copies every old slot, live or not, so leftovers beyond Count carry over.
                for (var i = 0; i < _elements.Length; i++)
                {
                    newArray[i] = _elements[i];
                }

                _elements = newArray;
            }
        }

        [OnSerializing]
        private void OnSerializingMethod(StreamingContext context)
        {
            for (var i = Count + 1; i < _elements.Length; i++)
            {
                _elements[i] = default;
            }
        }

        public void Clear()
        {
            // OnRemove sees each live value before any clearing; the array keeps its capacity for
            // reuse.
            if (OnRemove != null)
            {
                for (var i = 0; i < Count; i++)
                {
                    OnRemove(ref _elements[i]);
                }
            }

            if (ClearOnRemove)
            {
                for (var i = 0; i < Count; i++)
                {
                    _elements[i] = default(T);
                }
            }

            Count = 0;
        }

        public bool Contains(T item)
        {
            for (var i = 0; i < Count; i++)
            {
                // EqualityComparer<T>.Default uses IEquatable<T> when T implements it, otherwise
                // ValueType.Equals.
                if (EqualityComparer.Equals(_elements[i], item))
                {
                    return true;
                }
            }

            return false;
        }


        public void CopyTo(T[] array, int arrayIndex)
        {
            for (var i = 0; i < Count; i++)
            {
                // A target too small throws partway, after some slots are already written.
                array[i + arrayIndex] = _elements[i];
            }
        }

        public bool Remove(T item)
        {
            for (var i = 0; i < Count; i++)
            {
                if (EqualityComparer.Equals(_elements[i], item))
                {
                    // Shifts later elements down one place; unlike RemoveRange, this path calls no
                    // OnRemove and applies no ClearOnRemove.
                    for (var j = i + 1; j < Count; j++)
                    {
                        _elements[j - 1] = _elements[j];
                    }
                    Count--;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Survivors shift down and the removed items rotate to the tail slots, where OnRemove and
        /// the clearing act on them.
        /// </summary>
        public void RemoveRange(int index, int count)
        {
            if (index < 0 || (index + count) > Count)
            {
                throw new IndexOutOfRangeException();
            }

            // With A B C D live, RemoveRange(1, 1) gives A B C D, then A B D C, then A C D B:
            // survivors A C D, B in the tail slot.
            Array.Reverse(_elements, index, count);
            Array.Reverse(_elements, index + count, Count - index - count);
            Array.Reverse(_elements, index, Count - index);

            if (OnRemove != null)
            {
                for (var e = (Count - count); e < Count; e++)
                {
                    OnRemove(ref _elements[e]);
                }
            }

            if (ClearOnRemove)
            {
                for (var i = Count - count; i < Count; i++)
                {
                    _elements[i] = default(T);
                }
            }

            Count -= count;
        }

        public void RemoveAt(int index)
        {
            RemoveRange(index, 1);
        }

        public void RemoveLast()
        {
            // On an empty list this asks for index -1, which throws IndexOutOfRangeException.
            RemoveAt(Count - 1);
        }

        public T[] ToArray()
        {
            var array = new T[Count];
            for (var i = 0; i < Count; i++)
            {
                array[i] = _elements[i];
            }

            return array;
        }

        public bool Contains(ref T item, RefEquals equalityComparer)
        {
            for (var i = 0; i < Count; i++)
            {
                // The probe goes first and the element second, both by reference, so neither
                // struct is copied to compare.
                if (equalityComparer(ref item, ref _elements[i]))
                {
                    return true;
                }
            }

            return false;
        }

        public Enumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        public InstanceVersion InstanceVersion { get; } = new InstanceVersion();

        public struct Enumerator : IEnumerator<T>
        {
            private readonly RefList<T> _list;
            private int _index;

            public T Current { get; private set; }

            object IEnumerator.Current {
                get => Current;
            }

            internal Enumerator(RefList<T> list)
            {
                _list = list;
                _index = 0;
                Current = default(T);
            }

            public void Dispose()
            {
            }

            public bool MoveNext()
            {
                var localList = _list;

                // The uint cast folds the negative check into one comparison. Current is a copy,
                // so edits to it never reach the list; in-place edits go through the indexer.
                if ((uint)_index < localList.Count)
                {
                    Current = localList._elements[_index];
                    _index++;
                    return true;
                }

                _index = _list.Count + 1;
                return false;
            }

            public void Reset()
            {
                throw new NotSupportedException();
            }
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
