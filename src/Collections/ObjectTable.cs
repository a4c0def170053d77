/*
 * Abstract contract for a table of T: add, remove, count, positional reads and predicate searches,
 * one of which also returns the match.
 */
using System;

namespace SeltaVel.Core.Collections
{
    public abstract class ObjectTable <T>
    {
        public abstract void Add(T t);

        public abstract void Remove(T t);

        public abstract int Count { get; }

        public abstract T GetByIndex(int i);

        public abstract bool Contains(Func<T, bool> fnSearchClause, out T found);

        public abstract bool Contains(Func<T, bool> fnSearchClause);
    }
}
