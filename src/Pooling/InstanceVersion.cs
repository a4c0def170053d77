/*
 * Holds a counter that VersionedReference compares against to tell whether an instance has changed
 * since a reference to it was stored.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Pooling
{
    public class InstanceVersion
    {
        [JsonProperty]
        public long Version { get; private set; } = 0;

        public void Increment()
        {
            Version++;
        }
    }
}
