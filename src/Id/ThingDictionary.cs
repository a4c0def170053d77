/*
 * Maps items to ComponentIds by Guid and keeps every stored id and item in two lists in insertion
 * order.
 */
using System;
using System.Collections.Generic;

namespace SeltaVel.Core.Id
{
    public class ThingDictionary<T> : IThingDictionary<T>
    {
        public List<ComponentId> AllIds { get; private set; }

        public List<T> AllThings { get; private set; }

        public Dictionary<Guid, T> _dictionary = new Dictionary<Guid, T>();

        public ThingDictionary()
        {
            AllIds = new List<ComponentId>();
            AllThings = new List<T>();
        }

        public T Get(ComponentId id)
        {
            T item;

            // A missing key leaves item at default(T), which is null for reference types.
            _dictionary.TryGetValue(id.Guid, out item);

            return item;
        }

        public void Set(ComponentId id, T job)
        {
            // The dictionary overwrites an existing Guid, but the lists still append, so setting
            // one id twice leaves both items in AllThings.
            _dictionary[id.Guid] = job;
            AllIds.Add(id);
            AllThings.Add(job);
        }

        public bool Has(ComponentId id)
        {
            return _dictionary.ContainsKey(id.Guid);
        }
    }
}
