/*
 * A double-ended queue over a circular array that doubles in size when full. _back marks the free
 * slot below the back element and _front the free slot above the front element, so elements live
 * from _back+1 up to _front-1 and indexer position 0 is the back. With useSharedArray, every
 * shared Deque<T> on the same thread reads and writes the one array held in the thread-local
 * field.
 */
using System;
using System.Threading;

namespace SeltaVel.Core.Collections
{
    public class Deque<T> : IDeque<T>
    {
        // Static so that we can pool them, but we want to always have a seperate one per thread.

        private static readonly ThreadLocal<T[]> _arrayThreads = new ThreadLocal<T[]>();
        private readonly bool _shared;

        // If this is a shared array we can only use the ThreadLocal.
        private T[] _backingArray;

        private T[] _array
        {
            get => _shared ? _arrayThreads.Value : _backingArray;
            set
            {
                if (_shared) _arrayThreads.Value = value;
                else _backingArray = value;
            }
        }

        private int _size;
        private int _front = 1;
        private int _back = 0;
        private int _count = 0;

        // This imposes a LOT of constraints, and only provide _marginal_ optomisation.
        // Be very, very careful with it.
        public Deque(int size, bool useSharedArray = false)
        {
            _shared = useSharedArray;
            _size = size;

            // A shared array left on this thread is reused if large enough, and _size then takes
            // the real array length, which may exceed the requested size.
            if (_array == null || _array.Length < _size)
            {
                _array = new T[_size];
            }

            _size = _array.Length;
        }

        private int Clamp(int i)
        {
            // Adding _size first maps -1 to _size-1, so indexes one step below zero wrap
            // correctly.
            return (i + _size) % _size;
        }

        private void CheckOverflow()
        {
            if (_count >= _size)
            {
                Resize(_size * 2);
            }
        }
        
        /// <summary>
        /// Copies elements back to front into slots 0..Count-1, then parks _back at the last slot
        /// and _front at Count; growing a full 4-slot deque to 8 leaves the elements at 0-3, _back
        /// = 7 and _front = 4.
        /// </summary>
        public void Resize(int newSize)
        {
            if (newSize < _count)
            {
                throw new InvalidOperationException();
            }

            var oldArray = _array;
            _array = new T[newSize];

            for (var i = 0; i < _count; i++)
            {
                _back = Clamp(_back + 1);
                _array[i] = oldArray[_back];
            }

            _back = newSize - 1;
            _front = _count;
            _size = newSize;
        }

        public int Count
        {
            get => _count;
        }

        public int Capacity
        {
            get => _size;
        }

        public bool IsArrayShared
        {
            get => _shared;
        }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= _count)
                    throw new ArgumentOutOfRangeException(
                        $"{index} is not in range [0, {_count})", "index");

                return _array[Clamp(_back + 1 + index)];
            }

            set
            {
                if (index < 0 || index >= _count)
                    throw new ArgumentOutOfRangeException(
                        $"{index} is not in range [0, {_count})", "index");

                _array[Clamp(_back + 1 + index)] = value;
            }
        }

        public void PushFront(T item)
        {
            CheckOverflow();

            _count++;
            _array[Clamp(_front)] = item;
            _front = Clamp(_front + 1);
        }

        public void PushBack(T item)
        {
            CheckOverflow();

            _count++;
            // _back is kept in range by every update, so it is used without Clamp here.
            _array[_back] = item;
            _back = Clamp(_back - 1);
        }

        public T PopFront()
        {
            if (_count <= 0)
            {
                throw new InvalidOperationException("Deque is empty");
            }

            _count--;
            _front = Clamp(_front - 1);
            var item = _array[_front];
            // The vacated slot is reset to default so the array does not keep a reference to the
            // removed item.
            _array[_front] = default(T);
            return item;
        }

        public T PopBack()
        {
            if (_count <= 0)
            {
                throw new InvalidOperationException("Deque is empty");
            }

            _count--;
            _back = Clamp(_back + 1);
            var item = _array[_back];
            _array[_back] = default(T);
            return item;
        }

        public T PeekFront()
        {
            if (_count <= 0)
            {
                throw new InvalidOperationException("Deque is empty");
            }

            return _array[Clamp(_front - 1)];
        }

        public T PeekBack()
        {
            if (_count <= 0)
            {
                throw new InvalidOperationException("Deque is empty");
            }

            return _array[Clamp(_back + 1)];
        }

        public void Clear()
        {
            // Value-type slots hold no references, so only reference types are cleared.
            if (!typeof(T).IsValueType)
            {
                Array.Clear(_array, 0, _count);
            }

            // These are the same empty-state positions the field initialisers set.
            _front = 1;
            _back = 0;
            _count = 0;
        }
    }
}
