using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SeltaVel.Core.Collections
{
    /// <summary>
    /// Maps each concrete type to one shared instance, creating it through its parameterless
    /// constructor the first time it is asked for.
    /// </summary>
    [Serializable]
    public class DictionaryOfTypedTypesWhichConstructsDefaultTypes <TBase> where TBase : class
    {
        [JsonProperty]
        protected Dictionary<Type, TBase> _dictionary = new Dictionary<Type, TBase>();

        /// <summary>
        /// Static, so one lock is shared by every instance and every TBase; Add and both GetBase
        /// overloads take it, GetButDontMake does not.
        /// </summary>
        private static object AddLock = new object();

        public void Add(Type type, TBase baseType)
        {
            lock (AddLock)
            {
                _dictionary.Add(type, baseType);
            }
        }


        public bool GetButDontMake(Type type, out TBase found)
        {
            if (_dictionary.TryGetValue(type, out found))
            {
                return true;
            }

            return false;
        }

        public TBase GetBase<T>() where T:TBase => GetBase(typeof(T));

        public TBase GetBase(Type type)
        {
            TBase found;

            lock (AddLock)
            {
                if (_dictionary.TryGetValue(type, out found))
                {
                    return found;
                }

                // Needs a public parameterless constructor; without one this throws. The cast
                // throws if type does not derive from TBase.
                var x = Activator.CreateInstance(type);

                // Add throws on a duplicate key; the lookup and the add share one lock, so only
                // one caller creates the instance.
                Add(type, (TBase)x);

                return (TBase)x;
            }
        }

        [JsonIgnore]
        public IEnumerable<TBase> Values
        {
            get { return _dictionary.Values; }
        }

        [JsonIgnore]
        public IEnumerable<KeyValuePair<Type, TBase>> KeyValuePairs
        {
            get { return _dictionary; }
        }
    }
}
