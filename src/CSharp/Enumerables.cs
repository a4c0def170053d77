using System;

using System.Collections.Generic;

namespace SeltaVel.Core.CSharp
{
    public static class Enumerables
    {
        [Obsolete("Use linq's Cast<>() for an identical result")]
        public static IEnumerable<I> ForAll<T, I>(IList<T> lst) where T : I
        {
            foreach (var thing in lst)
            {
                yield return thing;
            }
        }

        [Obsolete("Use linq's Cast<>() for an identical result")]
        public static IEnumerable<I> ForAll<T, I>(T[] array) where T : I
        {
            foreach (var thing in array)
            {
                yield return thing;
            }
        }
    }
}
