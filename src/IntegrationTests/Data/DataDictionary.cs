using System;
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Core.IntegrationTests.Data
{
    /// <summary>
    /// String-keyed store of objects shared between test steps. Writing to an existing key replaces
    /// its value.
    /// </summary>
    public class DataDictionary
    {
        private Dictionary<string, object> _data = new Dictionary<string, object>();

        public void Write(string key, object obj)
        {
            _data[key] = obj;
        }

        public T Read<T>(string key)
        {
            // A missing key throws. Use TryRead when absence is expected.
            if (!_data.ContainsKey(key))
            {
                throw new Exception("The key " + key + " was not in the data dictionary");
            }

            // Throw an explicit cast exception if it is not of the right type
            return (T) _data[key];
        }

        /// <summary>
        /// Reads a type from the dictionary or returns false if the key was not found.
        /// No cast conversion is performed (so it will throw an exception if the value is not actually T)
        /// </summary>
        public bool TryRead<T>(string key, out T val)
        {
            val = default(T);
            // Returns false for a missing key and leaves val at default(T). A present value of the
            // wrong type throws InvalidCastException.
            var retrieved = _data.TryGetValue(key, out var o);

            if (retrieved)
            {
                val = (T) o;
            }

            return retrieved;
        }
    }
}
