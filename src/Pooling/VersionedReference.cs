/*
 * Holds a reference together with the instance's version at the moment it was stored, and treats
 * the reference as gone once that version moves on. For example, if it is stored while Version is
 * 3 and Increment then runs once, the version becomes 4, so Instance returns null and the field is
 * cleared. Implicit conversions let it stand in for a plain T in both directions.
 */
using Newtonsoft.Json;

namespace SeltaVel.Core.Pooling
{
    public struct VersionedReference<T> where T : class, IVersionedInstance
    {
        public VersionedReference(T instance)
        {
            // Struct fields must be assigned before the property setter can run.
            _instance = null;
            _validVersion = 0;
            Instance = instance;
        }

        [JsonProperty] private long _validVersion;
        [JsonProperty] private T _instance;

        [JsonIgnore]
        public T Instance
        {
            get
            {
                if (_instance == null)
                {
                    return null;
                }
                else
                {
                    long atTime = _instance.InstanceVersion.Version;

                    if (atTime == _validVersion)
                    {
                        return _instance;
                    }
                    else
                    {
                        _instance = null;

                        return null;
                    }
                }
            }
            set
            {
                _instance = value;

                // Storing null keeps the old version, which does no harm because the getter checks
                // the reference first.
                if (value != null)
                {
                    _validVersion = value.InstanceVersion.Version;
                }
            }
        }

        public static implicit operator VersionedReference<T>(T instance) => new VersionedReference<T>(instance);

        public static implicit operator T(VersionedReference<T> versionedReference) => versionedReference.Instance;
    }
}
