/*
 * Compacts a list in place: elements that pass a validity test keep their original order, and the
 * rest are dropped, with an optional callback for each dropped element. One overload reads IValid
 * and the other takes a predicate.
 */
using System;
using System.Collections.Generic;

namespace SeltaVel.Core
{
    public static class ElementRemover
    {
        public static void RemoveInvalidElements<T>(List<T> list, Action<T> onRemove = null) where T : IValid
        {
            int index                    = 0;
            // Valid elements are copied down to the write index, so after the loop the first index
            // slots hold the kept items. For example, validity [yes, no, yes] ends with index 2
            // and the list reading a, c, c before it is trimmed.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].IsValid)
                {
                    list[index] = list[i];
                    index++;
                }
                else
                    onRemove?.Invoke(list[i]);
            }

            // Removes the stale tail in one call, so the whole pass stays linear.
            list.RemoveRange(index, list.Count - index);
        }

        public static void RemoveInvalidElements<T>(Func<T, bool> fnIsValid, List<T> list, Action<T> onRemove = null)
        {
            int index = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (fnIsValid(list[i]))
                {
                    list[index] = list[i];
                    index++;
                }
                else
                    onRemove?.Invoke(list[i]);
            }

            list.RemoveRange(index, list.Count - index);
        }
    }
}
