/*
 * Exposes an object's InstanceVersion, read-only.
 */
namespace SeltaVel.Core.Pooling
{
    public interface IVersionedInstance
    {
        InstanceVersion InstanceVersion { get; }
    }
}
