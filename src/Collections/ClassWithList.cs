/*
 * Thin wrapper that adds, removes, indexes and counts over a List<T>. CleanUp empties the list,
 * frees its capacity and sets Objects to null, so Count, Add, Remove and the indexer throw
 * afterwards; its null return lets the caller assign over its reference.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
    public class ClassWithList <T> where T : class
    {
        public List<T> Objects { get; private set; }

        public int Count { get { return Objects.Count; } }

        public ClassWithList()
        {
            Objects = new List<T>();
        }

        public void Add(T thing)
        {
            Objects.Add(thing);
        }

        public void Remove(T thing)
        {
            Objects.Remove(thing);
        }

        public T this[int i]
        {
            get
            {
                return Objects[i];
            }
        }

        public ClassWithList<T> CleanUp()
        {
            Objects.Clear();
            Objects.TrimExcess();
            Objects = null;

            return null;
        }
    }
}
