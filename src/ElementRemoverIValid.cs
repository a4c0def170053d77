/*
 * Uses the same collect-then-act pattern as the predicate version, but reads validity from each
 * element's IValid flag. The HashSet overloads enumerate the set through its own enumerator type
 * rather than through IEnumerable<T>. Every public method fills the shared buffer first and then
 * acts on that snapshot, so removals never happen while a collection is being enumerated.
 */
using System;
using System.Collections.Generic;

namespace SeltaVel.Core
{
    public static class ElementRemoverIValid<T> where  T : IValid
    {
        /// <summary>
        /// One buffer is shared by every call for the same T and is cleared at the start of each
        /// search. A returned list stays valid only until the next search.
        /// </summary>
        static List<T> _buffer = new List<T>();

        public static void CallOnInvalidElements(IEnumerable<T> collection, Action<T> onInvalid)
        {
            List<T> elements = GetInvalidElements(collection);
            foreach (T element in elements)
                onInvalid(element);
        }


        /// <summary>
        /// A HashSet argument binds to this overload instead of the IEnumerable one, so the set's
        /// own enumerator is used.
        /// </summary>
        public static void CallOnInvalidElements(HashSet<T> set, Action<T> onInvalid)
        {
            List<T> elements = GetInvalidElements(set);
            foreach (T element in elements)
                onInvalid(element);
        }


        public static void RemoveInvalidElements(ICollection<T> collection, Action<T> onRemove = null)
        {
            List<T> elements = GetInvalidElements(collection);
            foreach (T element in elements)
            {
                collection.Remove(element);
                onRemove?.Invoke(element);
            }
        }

        public static void RemoveInvalidElements(HashSet<T> set, Action<T> onRemove = null)
        {
            List<T> elements = GetInvalidElements(set);
            foreach (T element in elements)
            {
                set.Remove(element);
                onRemove?.Invoke(element);
            }
        }

        /// <summary>
        /// Invalid elements are chosen only by scanning source. otherCollection then loses any
        /// matching item it holds, and an item it lacks is passed over by Remove.
        /// </summary>
        public static void RemoveInvalidElementsFromBoth(ICollection<T> source, ICollection<T> otherCollection, Action<T> onRemove = null)
        {
            List<T> elements = GetInvalidElements(source);
            foreach (T element in elements)
            {
                source.Remove(element);
                otherCollection.Remove(element);
                // The callback runs only after the element has left both collections.
                onRemove?.Invoke(element);
            }
        }

        static List<T> GetInvalidElements(IEnumerable<T> collection)
        {
            _buffer.Clear();

            foreach (T element in collection)
            {
                if (element.IsValid == false)
                    _buffer.Add(element);
            }

            return _buffer;
        }

        static List<T> GetInvalidElements(HashSet<T> set)
        {
            _buffer.Clear();

            foreach (T element in set)
            {
                if (element.IsValid == false)
                    _buffer.Add(element);
            }

            return _buffer;
        }
    }
}
