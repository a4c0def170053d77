/*
 * ObjectTable over a List<T> in insertion order; Remove drops only the first equal item, and
 * GetByIndex throws outside 0 to Count - 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Core.Collections
{
    public class ObjectTableList<T> : ObjectTable<T>
    {
		protected List<T> _objects = new List<T>();

        public override int Count
        {
            get { return _objects.Count; }
        }

        public override void Add(T t)
        {
            _objects.Add(t);
        }

        public override void Remove(T t)
        {
            _objects.Remove(t);
        }

        public override T GetByIndex(int i)
        {
            return _objects[i];
        }

        public override bool Contains(Func<T, bool> fnSearchClause, out T found)
        {
            // Scans twice: Any proves a match exists, so FirstOrDefault then returns the first
            // real match even when it equals default.
            if (_objects.Any(fnSearchClause))
            {
                found = _objects.FirstOrDefault(fnSearchClause);
                return true;
            }

            found = default;
            return false;
        }

        public override bool Contains(Func<T, bool> fnSearchClause)
        {
            return _objects.Any(fnSearchClause);
        }
    }
}
