/*
 * Stores one T per ComponentId, with lookup, set, a membership test and lists of all keys and all
 * values.
 */
using System.Collections.Generic;

namespace SeltaVel.Core.Id
{
    public interface IThingDictionary<T>
    {
        T Get(ComponentId id);

        void Set(ComponentId id, T job);

        bool Has(ComponentId id);

        List<ComponentId> AllIds { get; }

        List<T> AllThings { get; }
    }
}
