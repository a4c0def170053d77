/*
 * Append-only array with a publish step: Add fills slots at _usedIndex, and with useDone set,
 * Count and enumeration see only what was present at the last Done. After CleanUp, Add does
 * nothing, Count is 0, the indexer returns default and enumeration ends.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
    public class SimpleSafeCollection <T> : ISimpleSafeCollection<T>
    {
        private T[] _array;

        private int _capacity;

        private readonly bool _useDone;

        private bool _active = true;

        private int _usedIndex = 0;

        private int _usedIndexWhenDone = 0;

        public SimpleSafeCollection(int capacity, bool useDone = true)
        {
            _useDone = useDone;
            _capacity = capacity;
            _array = new T[_capacity];
        }

        public SimpleSafeCollection(T[] array)
        {
            _array = array;
            _capacity = array.Length;
            // _useDone keeps its default false here, so the whole array is visible at once.
            _usedIndex = _array.Length;
        }

        public int Count { get => _active ? (_useDone ? _usedIndexWhenDone : _usedIndex) : 0; }

        public void Clear()
        {
            // Only the add position resets; with useDone, Count keeps the last Done snapshot until
            // Done runs again.
            _usedIndex = 0;
        }

        public void Add(T thing)
        {
            if (_active)
            {
                // Grows by 20 while one slot is still free: with capacity 4, the fourth Add first
                // moves to 24 slots.
                if (_usedIndex >= _capacity - 1)
                {
                    var arrayNewer = new T[_capacity + 20];

                    System.Array.Copy(_array, arrayNewer, _usedIndex);
                    _array = arrayNewer;
                    _capacity = arrayNewer.Length;
                }

                _array[_usedIndex++] = thing;
            }
        }

        public bool Contains(T thing)
        {
            // Searches up to _usedIndex, so it also finds items added after the last Done.
            for (var i = 0; i < _usedIndex; i++)
            {
                if (EqualityComparer<T>.Default.Equals(_array[i], thing))
                    return true;
            }

            return false;
        }

        public void Done()
        {
            _usedIndexWhenDone = _usedIndex;
        }

        public IEnumerable<T> GetEnumerator()
        {
            if (_active)
            {
                var count = _useDone ? _usedIndexWhenDone : _usedIndex;

                for (int index = 0; index < count; index++)
                {
                    // Checked on each step, so CleanUp during a loop ends it; the count is fixed
                    // when the loop starts.
                    if (_active)
                    {
                        yield return _array[index];
                    }
                    else
                    {
                        yield break;
                    }
                }
            }
            else
            {
                yield break;
            }
        }

        public T this[int i] { get => _active ? _array[i] : default(T); }

        public ISimpleSafeCollection<T> CleanUp()
        {
            _usedIndex = 0;
            _active = false;
            _array = null;

            return null;
        }
    }
}
