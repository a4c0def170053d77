/*
 * A table of items supporting add, remove, indexed access, count, and predicate search that
 * returns the match.
 */
using System;

namespace SeltaVel.Core.Collections
{
    public interface IObjectTable<T>
    {
        void Add( T t );

        void Remove( T t );

        int Count { get; }

        T GetByIndex( int i );

        bool Contains( Func<T, bool> fnSearchClause, out T found );
    }
}
