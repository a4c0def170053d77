/*
 * Sparse 3D map built from nested dictionaries keyed x, then y, then z, with each new level
 * preallocated for capacityPerAxis entries. Write builds missing x and y levels and rejects null
 * with a logged error. Read, TryRead, HasEntry and RemoveAt walk the levels and stop at the first
 * missing key. RemoveAt drops only the z entry, and ClearLowestLevel empties every z dictionary
 * while keeping the x and y levels for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Collections.Arrays
{
    public class ThreeDDictionary<T> : StorageAbstract<T>
    {
        /// <summary>
        /// The constructor replaces this initializer's dictionary with one sized by
        /// capacityPerAxis.
        /// </summary>
        protected Dictionary<int, Dictionary<int, Dictionary<int, T>>> myDictionary = new Dictionary<int, Dictionary<int, Dictionary<int, T>>>();

        readonly int _capacityPerAxis;

        public ThreeDDictionary(int capacityPerAxis = 128)
        {
            _capacityPerAxis = capacityPerAxis;
             myDictionary = new Dictionary<int, Dictionary<int, Dictionary<int, T>>>(_capacityPerAxis);
        }

        public override void Clear()
        {
            foreach (Dictionary<int, Dictionary<int, T>> secondDictionary in myDictionary.Values)
            {
                foreach (Dictionary<int, T> thirdDictionary in secondDictionary.Values)
                {
                     thirdDictionary.Clear();
                }
                secondDictionary.Clear();
            }
             myDictionary.Clear();
        }

        public override void ClearLowestLevel()
        {
            foreach (Dictionary<int, Dictionary<int, T>> secondDictionary in myDictionary.Values)
            {
                foreach (Dictionary<int, T> thirdDictionary in secondDictionary.Values)
                {
                    thirdDictionary.Clear();
                }
            }
        }

        public override T Read(int x, int y, int z)
        {
            if (!myDictionary.TryGetValue(x, out var secondDictionary))
            {
                return default(T);
            }

            if (!secondDictionary.TryGetValue(y, out var thirdDictionary))
            {
                return default(T);
            }

            // On a miss TryGetValue leaves ret as default(T), which is then what Read returns.
            thirdDictionary.TryGetValue(z, out var ret);

            return ret;
        }

        /// <summary>
        /// Unlike Read, this tells a stored default value, such as 0 for int, apart from an absent
        /// cell.
        /// </summary>
        public bool TryRead(int x, int y, int z, out T value)
        {
            if (!myDictionary.TryGetValue(x, out var secondDictionary))
            {
                value = default;
                return false;
            }

            if (!secondDictionary.TryGetValue(y, out var thirdDictionary))
            {
                value = default;
                return false;
            }

            return thirdDictionary.TryGetValue(z, out value);
        }

        public override bool HasEntry(int x, int y, int z)
        {
            if (!myDictionary.TryGetValue(x, out var secondDictionary))
            {
                return false;
            }

            if (!secondDictionary.TryGetValue(y, out var thirdDictionary))
            {
                return false;
            }

            return thirdDictionary.ContainsKey(z);
        }

        /// <summary>
        /// Emptied y and z dictionaries stay in place, and HasEntry returns false for the removed
        /// cell.
        /// </summary>
        public override void RemoveAt(int x, int y, int z)
        {
            if (!myDictionary.TryGetValue(x, out var secondDictionary))
            {
                return;
            }

            if (!secondDictionary.TryGetValue(y, out var thirdDictionary))
            {
                return;
            }

            if (thirdDictionary.ContainsKey(z))
            {
                thirdDictionary.Remove(z);
            }
        }

        public override void Write(int x, int y, int z, T thing)
        {
            // The x and y levels are created before the null check below, so a rejected null can
            // still leave new empty dictionaries behind.
            if (!myDictionary.TryGetValue(x, out var secondDictionary))
            {
                secondDictionary = new Dictionary<int, Dictionary<int, T>>(_capacityPerAxis);
                myDictionary.Add(x, secondDictionary);
            }

            if (!secondDictionary.TryGetValue(y, out var thirdDictionary))
            {
                thirdDictionary = new Dictionary<int, T>(_capacityPerAxis);
                secondDictionary.Add(y, thirdDictionary);
            }

            // For a non-nullable value type T this comparison is always false, so every value is
            // stored.
            if (thing == null)
            {
                // You really shouldn't be setting nulls.  Use RemoveAt instead
                AdvLogger.LogError("Trying to write a null into the directionary", LogOptions._AlertDevInGame);
            }
            else
            {
                // The indexer overwrites an existing value at z instead of throwing as Add would.
                thirdDictionary[z] = thing;
            }
        }
    }
}
