/*
 * Type-keyed map of single instances of any type, held as object, with lazy creation:
 * GetOrConstruct returns what is stored for T or runs the factory on C and stores the result. A
 * repeated type throws on Add.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Core.Collections
{
    public class DictionaryOfTypesWithConstructor<TForConstructor>
    {
        private Dictionary<Type, object> _dictionary = new Dictionary<Type, object>();

        public void Add<T>(T t)
        {
            _dictionary.Add(typeof(T), t);
        }

        public T Get<T>()
        {
            object found;

            if (_dictionary.TryGetValue(typeof(T), out found))
            {
                return (T)found;
            }

            return default;
        }

        public T GetOrConstruct<T>(TForConstructor C, Func<TForConstructor, T> fnConstruct)
        {
            object found;

            if (_dictionary.TryGetValue(typeof(T), out found))
            {
                return (T)found;
            }

            var t = fnConstruct(C);

            Add(t);

            return t;
        }

        public void CleanUp()
        {
            _dictionary.Clear();
        }

        public List<T> GetAll<T>()
        {
            // Every stored value is cast to T, so one value of another type throws
            // InvalidCastException.
            return _dictionary.Values.Cast<T>().ToList();
        }
    }
}
