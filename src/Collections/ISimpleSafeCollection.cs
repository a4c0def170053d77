/*
 * Describes a collection with Add, Done, Contains, enumeration, count and indexing. CleanUp
 * returns a collection of the same interface.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
    public interface ISimpleSafeCollection<T>
    {
        void Clear();

        void Add( T thing );

        void Done();

        bool Contains( T thing );

        IEnumerable<T> GetEnumerator();

        ISimpleSafeCollection<T> CleanUp();

        int Count { get; }

        T this[ int i ] { get; }
    }
}
