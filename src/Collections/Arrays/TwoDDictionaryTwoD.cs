/*
 * Sparse 2D storage as a dictionary mapping x to a dictionary of y to values. Write creates the
 * inner dictionary on demand and overwrites any value. TryRead and HasEntry tell an absent cell
 * from a stored default, and RemoveAt deletes the y key rather than writing default(T).
 */
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Collections.Arrays
{
    public class TwoDDictionaryTwoD<T> : StorageAbstractTwoD<T>
    {
        public Dictionary<int, Dictionary<int, T>> myDictionary = new Dictionary<int, Dictionary<int, T>>();

        public override void Clear()
        {
            myDictionary.Clear();
        }

        /// <summary>
        /// Empties every inner dictionary but keeps the x keys; this is not an override, since
        /// StorageAbstractTwoD declares no ClearLowestLevel.
        /// </summary>
        public void ClearLowestLevel()
        {
            foreach (Dictionary<int, T> secondDictionary in myDictionary.Values)
            {
                secondDictionary.Clear();
            }
        }

        public override T Read(int x, int y)
        {
            Dictionary<int, T> secondDictionary = null;

            if (myDictionary.TryGetValue(x, out secondDictionary) == false)
            {
                return default(T);
            }

            T ret;

            if (secondDictionary.TryGetValue(y, out ret) == false)
            {
                return default(T);
            }

            return ret;
        }

        public override bool TryRead(int x, int y, out T readValue)
        {
            // Set first so that a miss at the x level still returns default(T); at the y level
            // TryGetValue sets it.
            readValue = default;

            if (myDictionary.TryGetValue(x, out Dictionary<int, T> secondDictionary) == false)
            {
                return false;
            }

            return secondDictionary.TryGetValue(y, out readValue);
        }

        public override bool HasEntry(int x, int y)
        {
            Dictionary<int, T> secondDictionary = null;

            if (myDictionary.TryGetValue(x, out secondDictionary) == false)
            {
                return false;
            }

            return secondDictionary.ContainsKey(y);
        }

        public override void Write(int x, int y, T thing)
        {
            Dictionary<int, T> secondDictionary = null;

            if (myDictionary.TryGetValue(x, out secondDictionary) == false)
            {
                secondDictionary = new Dictionary<int, T>();
                myDictionary.Add(x, secondDictionary);
            }

            // Unlike ThreeDDictionary, this accepts and stores null.
            secondDictionary[y] = thing;

        }

        /// <summary>
        /// Removing the key, unlike the base default write, makes HasEntry false afterward; an
        /// emptied inner dictionary stays under its x key.
        /// </summary>
        public override void RemoveAt(int x, int y)
        {
            Dictionary<int, T> secondDictionary = null;

            if (myDictionary.TryGetValue(x, out secondDictionary) == false)
            {
                return;
            }

            if (secondDictionary.ContainsKey(y))
            {
                secondDictionary.Remove(y);
            }
        }
    }
}
