/*
 * Keeps at most one TBase per Type key. The generic Add and Get key by the type argument, not the
 * runtime type, so Add<TBase>(derived) is found by Get<TBase> but not by Get<Derived>. A repeated
 * key throws; a missing one returns default.
 */
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Collections
{
    public class DictionaryOfTypedTypes <TBase> : IDictionaryOfTypedTypes<TBase>
    {
        protected Dictionary<Type, TBase> _dictionary = new Dictionary<Type, TBase>();

        public void Add<T>(T t) where T : TBase
        {
            _dictionary.Add(typeof(T), t);
        }

        public void Add(Type type, TBase baseThing)
        {
            _dictionary.Add(type, baseThing);
        }

        public void Clear()
        {
            _dictionary.Clear();
        }

        public T Get<T>() where T : TBase
        {
            TBase baseThing;

            if (_dictionary.TryGetValue(typeof(T), out baseThing))
            {
                // Add(Type, TBase) can store any TBase under this key, and then this cast throws.
                return (T) baseThing;
            }
            return default;
        }

        public TBase Get(Type type)
        {
            TBase found;
            if (_dictionary.TryGetValue(type, out found))
            {
                return found;
            }

            return default;
        }

        public IEnumerable<TBase> Values
        {
            get { return _dictionary.Values; }
        }

        public IEnumerable<Type> Keys
        {
            get { return _dictionary.Keys; }
        }
    }
}
