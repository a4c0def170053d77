using SeltaVel.Core.Logger;
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections.Arrays
{
    /// <summary>
    /// A list where you can quickly insert or remove items, but also access by index
    /// Note that each chunk of 512 must be taken/added to the pool.  This is quite a time overhead.
    /// </summary>
    public class ChunkList<T> : IList<T>
    {
        /// <summary>
        /// The number of bits per chunk
        /// </summary>
        public const int _chunkBits = 9;
        /// <summary>
        /// The number of elements per chunk
        /// </summary>
        public const int _chunkSize = 1 << _chunkBits;
        /// <summary>
        /// With 512 per chunk the mask is 511; index 1000 maps to chunk 1000 &gt;&gt; 9 = 1, slot
        /// 1000 &amp; 511 = 488.
        /// </summary>
        protected const uint _chunkMask = _chunkSize - 1;

        /// <summary>
        /// A pool of chunks of memory
        /// </summary>
        protected static readonly ArrayPool<T> _pool = new ArrayPool<T>(_chunkSize);

        public bool IsReadOnly => false;
        public bool ResetToDefault { get; set; }

        /// <summary>
        /// The list of chunks of _chunkSize
        /// </summary>
        protected readonly List<T[]> _chunks = new List<T[]>(16);

        /// <summary>
        /// Count is the number of items in the list
        /// </summary>
        public int Count { get; protected set; } = 0;

        public ChunkList (bool resetToDefault = true) {
            ResetToDefault = resetToDefault;
        }

        public void Add (T item) {
            // A count that is a multiple of 512 (including 0) means every held chunk is full, so
            // one more is taken from the pool.
            if ((Count & _chunkMask) == 0) {
                // No chunks, or we're starting a new one!
                var chunk = _pool.Take();
                _chunks.Add(chunk);
            }

            // Count is raised before the indexer write because the indexer rejects indexes at or
            // beyond Count.
            Count += 1;
            this[Count - 1] = item;
        }

        /// <summary>
        /// Removes all data and returns all chunks to the pool
        /// This is faster than looping through and repeatedly removing the first item
        /// </summary>
        public void Clear () {
            Count = 0;
            // Chunks go back to the pool with the default reset, so the pool never hands out
            // arrays still holding old items.
            for (int c = 0; c < _chunks.Count; ++c)
                _pool.Add(_chunks[c]);
            _chunks.Clear();
        }

        /// <summary>
        /// Test for existence of a value within the stream
        /// Using this should be discouraged.  The idea of the stream is to use it without indexed lookups.
        /// </summary>
        public bool Contains (T item) {
            return IndexOf(item) != -1;
        }

        public void CopyTo (T[] array, int arrayIndex) {
            if (array == null)
                throw new ArgumentNullException(nameof(array));
            if (arrayIndex < 0)
                throw new ArgumentOutOfRangeException(nameof(arrayIndex));
            if (arrayIndex + Count > array.Length)
                throw new ArgumentException();
            for (var i = 0; i < Count; ++i)
                array[arrayIndex + i] = this[i];
        }

        public bool Remove (T item) {
            var index = IndexOf(item);
            if (index == -1)
                return false;
            RemoveAt(index);
            return true;
        }

        public int IndexOf (T item) {
            for (var i = 0; i < Count; ++i) {
                if (Equals(this[i], item)) return i;
            }

            return -1;
        }

        public void Insert (int index, T item) {
            if (index < 0 || index > Count) throw new ArgumentOutOfRangeException();

            // Add grows the list by one (taking a chunk if needed); the loop then shifts from the
            // back so nothing is overwritten before it is copied. Cost is O(n).
            Add(default);
            for (var i = Count - 2; i >= index; i--)
                this[i + 1] = this[i];
            this[index] = item;
        }

        public void RemoveAt (int index) {
            RemoveRange(index, 1);
        }

        public void RemoveRange (int index, int count) {
            if (count == 0) return;
            if (index < 0 || count < 0 || index + count > Count)
                throw new ArgumentOutOfRangeException();

            // Shift everything after index count positions towards index
            for (var i = index + count; i < Count; i++)
                this[i - count] = this[i];
            Count -= count;

            // Clear the now unused chunks
            var removeChunks = _chunks.Count - ((Count + _chunkSize - 1) >> _chunkBits);
            for (int c = 0; c < removeChunks; ++c) {
                var chunk = _chunks[_chunks.Count - 1];
                _chunks.RemoveAt(_chunks.Count - 1);
                // With ResetToDefault false, stale items beyond Count remain in pooled chunks
                // until they are overwritten.
                _pool.Add(chunk, ResetToDefault);
            }
        }

        public T this[int index] {
            get {
                if (index < 0 || index >= Count) throw new ArgumentOutOfRangeException();
                // Indexes past Count are refused even when the chunk holds a slot there, so tail
                // data in the last chunk is never visible.
                return _chunks[index >> _chunkBits][index & _chunkMask];
            }
            set {
                if (index < 0 || index >= Count) throw new ArgumentOutOfRangeException();
                _chunks[index >> _chunkBits][index & _chunkMask] = value;
            }
        }

        // Deconstructor - for safety when the developer forgets a Clear
        ~ChunkList()
        {
            // Runs on the finalizer thread; the pool is a concurrent bag, so returning chunks from
            // there does not race with other threads' takes.
            Clear();
        }

        //IndexEnumerator, to save garbage than the provided enumerators
        public IndexEnumerator<T> GetEnumerator() => new IndexEnumerator<T>(this);
        //sadly we can't use it as a drop in replacement, but hopefully we'd never need to!
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => new IndexEnumerator<T>(this);
        /// <summary>
        /// Every enumeration route returns IndexEnumerator, so foreach through the interfaces also
        /// reads by index.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => new IndexEnumerator<T>(this);
    }
}
