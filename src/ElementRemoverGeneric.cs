/*
 * Collects the elements that fail a predicate in one pass, then either removes them from the
 * collection or passes each one to a callback. Collecting first means the collection is never
 * changed while it is being enumerated.
 */
using System;
using System.Collections.Generic;

namespace SeltaVel.Core
{
    public static class ElementRemoverGeneric<T>
    {
        /// <summary>
        /// One buffer is shared by every call for the same T and is cleared when each search
        /// starts. A returned list is therefore only good until the next search.
        /// </summary>
        static List<T> _buffer = new List<T>();

        public static void RemoveInvalidElements(ICollection<T> collection, Func<T, bool> fnIsValid, Action<T> onRemove = null)
        {
            List<T> elements = GetInvalidElements(collection, fnIsValid);
            foreach (T element in elements)
            {
                // A duplicate that fails the test is buffered once per occurrence, so Remove is
                // called once per occurrence.
                collection.Remove(element);
                onRemove?.Invoke(element);
            }
        }

        public static void CallOnInvalidElements(IEnumerable<T> collection, Func<T, bool> fnIsValid, Action<T> onInvalid)
        {
            List<T> elements = GetInvalidElements(collection, fnIsValid);
            foreach (T element in elements)
                onInvalid(element);
        }

        static List<T> GetInvalidElements(IEnumerable<T> collection, Func<T, bool> fnIsValid)
        {
            _buffer.Clear();

            foreach (T element in collection)
            {
                if (fnIsValid(element) == false)
                    _buffer.Add(element);
            }

            return _buffer;
        }
    }
}
