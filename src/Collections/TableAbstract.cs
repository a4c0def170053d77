/*
 * Base for tables whose subclasses decide through _Create how a T is built; Add creates one,
 * stores it in a list-backed ObjectTable and returns it, and counts, positional reads and searches
 * go to that table.
 */
using System;

namespace SeltaVel.Core.Collections
{
    public abstract class TableAbstract<T> : ITable, ITableToUser<T>
    {
        protected int _objectIndex = 0;

        protected ObjectTable<T> Table = new ObjectTableList<T>();

        public int Count
        {
            get
            {
                return Table.Count;
            }
        }

        public T GetByIndex(int index)
        {
            return Table.GetByIndex(index);
        }

        protected abstract T _Create();

        public T Add()
        {
            var created = _Create();
            Table.Add(created);

            return created;
        }

        public bool Contains(Func<T, bool> fnSearchClause, out T found)
        {
            found = default;
            // Table.Contains sets found on both of its paths, overwriting the default above.
            var exists = Table.Contains(fnSearchClause, out found);

            return exists;
        }

        public bool Contains(Func<T, bool> fnSearchClause)
        {
            return Table.Contains(fnSearchClause);
        }
    }
}
