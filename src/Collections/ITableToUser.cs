/*
 * A table whose Add creates and returns the new item, with indexed access and predicate search.
 */
using System;

namespace SeltaVel.Core.Collections
{
    public interface ITableToUser<T>
    {

        T GetByIndex( int index );

        T Add();

        int Count { get; }

        bool Contains( Func<T, bool> fnSearchClause, out T found );

        bool Contains( Func<T, bool> fnSearchClause );
    }
}
