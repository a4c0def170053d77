/*
 * Maps saved runtime ids to current ones through the Guid each id was saved with.
 */
using Newtonsoft.Json;
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;

namespace SeltaVel.Core.FilesAndFolders
{
    public class Translator

    {

        public Func<int, int> GetTranslator(Dictionary<int, Guid> fileDictionary, int defaultRuntimeId, Func<Guid, int> finder)
        {
        
            var lookup = new Dictionary<int, int>();

            foreach (KeyValuePair<int, Guid> info in fileDictionary)
            {
                var actual      = finder.Invoke(info.Value);
                // A finder result of -1 maps to defaultRuntimeId. For example, {5: g} with
                // finder(g) = -1 and a default of 0 makes 5 translate to 0.
                lookup.Add(info.Key, actual == - 1 ? defaultRuntimeId : actual);

            }

            // The map is filled once; the returned function throws KeyNotFoundException for ids
            // not in fileDictionary.
            Func<int, int> output = i => lookup[i];

            return output;
        }

        public Dictionary<int, Guid> CreateItemDictionary(IEnumerable<ComponentId> ids)
        {
            Dictionary<int, Guid> output = new Dictionary<int, Guid>();

            foreach (ComponentId id in ids)
            {
                if (id == null)
                {
                    continue;
                }

                // A repeated RuntimeId throws ArgumentException from Dictionary.Add; null entries
                // were already skipped above.
                output.Add(id.RuntimeId, id.Guid);
            }

            return output;
        }

    }

}
