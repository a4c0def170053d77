/*
 * Type-keyed registries of single instances. The three-key class stores one object in three
 * dictionaries at once, under its own type and two interface types, so any of them can fetch it.
 * The two-argument class fetches by type and, on a miss, builds the instance with a
 * caller-supplied factory and keeps it for later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Core.Collections
{
	public class DictionaryOfTypedTypesWithConstructor2<TBase, TInterface, TInterfaceLow> where TBase : TInterface, TInterfaceLow
	{
		protected Dictionary<Type, TBase> _dictionary = new Dictionary<Type, TBase>();
		protected Dictionary<Type, TInterface> _dictionaryInterface = new Dictionary<Type, TInterface>();
		protected Dictionary<Type, TInterfaceLow> _dictionaryOfInterfaceLow = new Dictionary<Type, TInterfaceLow>();

		public List<TBase> All()
		{
			return _dictionary.Values.Cast<TBase>().ToList();
		}

		public TBase Add(TBase t, Type t2Type, TInterface t2, Type t3Type, TInterfaceLow t3)
		{
			// Each Add throws on a duplicate key, and entries made before the throw stay, so a
			// clash on the second or third key leaves the object in the earlier dictionaries only.
			_dictionary.Add(t.GetType(), t);
			_dictionaryInterface.Add(t2Type, t);
			_dictionaryOfInterfaceLow.Add(t3Type, t);
			return t;
		}

		public TBase Add<T,T2,T3>(T t) where T:TBase where T2:TInterface where T3:TInterfaceLow
		{
			// Keys come from the type arguments, not t.GetType(), so IsExist finds the object only
			// under T.
			_dictionary.Add(typeof(T), t);
			_dictionaryInterface.Add(typeof(T2), t);
			_dictionaryOfInterfaceLow.Add(typeof(T3), t);
			return t;
		}

		public T Get<T>() where T:TBase
		{
			TBase found;

			if (_dictionary.TryGetValue(typeof(T), out found))
			{
				return (T) found;
			}

			return default;
        }

		public bool IsExist(Type typeName)
		{
			return _dictionary.ContainsKey(typeName);
        }

        public T GetInterface<T>() where T : TInterface
        {
            TInterface found;

            if (_dictionaryInterface.TryGetValue(typeof(T), out found))
            {
                return (T)found;
            }

            return default;
        }

        public T GetInterfaceLow<T>() where T : TInterfaceLow
        {
            TInterfaceLow found;

            if (_dictionaryOfInterfaceLow.TryGetValue(typeof(T), out found))
            {
                return (T)found;
            }

            return default;
        }
    }

    public class DictionaryOfTypedTypesWithConstructor<TBase, TForConstructor>
    {
        protected Dictionary<Type, TBase> _dictionary = new Dictionary<Type, TBase>();

        public List<TBase> All()
        {
            return _dictionary.Values.Cast<TBase>().ToList();
        }

        public T Add<T>(T t) where T : TBase
        {
            _dictionary.Add(typeof(T), t);
            return t;
        }

        public T Get<T>() where T : TBase
        {
            TBase found;

            if (_dictionary.TryGetValue(typeof(T), out found))
            {
                return (T)found;
            }

            return default;
        }

        public T GetOrConstruct<T>(TForConstructor C, Func<TForConstructor,T> fnConstruct) where T : TBase
        {
            TBase found;

            if (_dictionary.TryGetValue(typeof(T), out found))
            {
                return (T)found;
            }

            // On a miss the factory runs; its result is stored under typeof(T), so a second call
            // with the same T returns it without calling fnConstruct.
            var t = fnConstruct(C);

            Add(t);

            return t;
        }
    }
}
