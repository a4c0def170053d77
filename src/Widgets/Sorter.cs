/*
 * Collects items with sort keys and returns a new list of the items ordered by ascending key.
 * List.Sort is unstable, so items with equal keys may come out in any order. The stored pairs stay
 * sorted, and later Adds append after them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace SeltaVel.Core.Widgets
{
    public class Sorter<T, TSortBy> where TSortBy : IComparable
    {
        public Sorter(int initialCapacity = 16) {
            this._couples = new List<Tuple<T, TSortBy>>(initialCapacity);
        }
        
        public void Add(T thing, TSortBy f) {
            this._couples.Add(new Tuple<T, TSortBy>(thing, f));
        }
        
        public List<T> Sort() {
            this._couples.Sort((Tuple<T, TSortBy> x, Tuple<T, TSortBy> y) => x.Item2.CompareTo(y.Item2));
            return (from t in this._couples
            select t.Item1).ToList<T>();
        }
        
        private List<Tuple<T, TSortBy>> _couples;
    }
}
