/*
 * Yields each element only once its successor arrives, so the last is never returned: [1, 2, 3]
 * gives 1, 2.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.CSharp
{
    public static class LinqExtensions
    {
        public static IEnumerable<T> NotLast<T>(this IEnumerable<T> xs)
        {
            T lastX = default(T);
            var first = true;

            foreach (T x in xs)
            {
                if (first) first = false; else yield return lastX;
                lastX = x;
            }
        }
    }
}
