/*
 * Keeps arrays of one fixed length for reuse in a ConcurrentBag: Take hands back a pooled array if
 * there is one and otherwise allocates a new one, and Add returns an array to the pool.
 */
using SeltaVel.Core.Logger;
using System.Collections.Concurrent;

namespace SeltaVel.Core.Collections.Arrays {
    public class ArrayPool<T> {
        public readonly int _length;
        protected readonly ConcurrentBag<T[]> _bag = new ConcurrentBag<T[]>();

        public ArrayPool (int length) {
            _length = length;
        }

        public T[] Take () {
            if (_bag.TryTake(out var array))
                return array;
            return new T[_length];
        }

        public void Add (T[] array, bool resetToDefault = true) {
            if (resetToDefault) {
                // Clear the array before its reuse (so we don't hold old references)
                for (int i = 0; i < array.Length; ++i) array[i] = default;
            }
            // A wrong-length array is only logged and dropped, even though it was already cleared
            // above.
            if (array.Length != _length) {
                AdvLogger.LogError($"Attempted to add an array with length {array.Length} to an array pool. Expected length {_length}.", LogOptions._AlertDevInGameAndEmail);
            } else 
                _bag.Add(array);
        }
    }
}
