/*
 * Writes itself to a Unity BitStream and reads itself back from one along with a timestamp.
 */
namespace SeltaVel.Core.Networking
{
    public interface ISerialisedOverNetwork
    {
        void WriteStream(UnityEngine.BitStream stream);
        void ReadStream(UnityEngine.BitStream stream, double timestamp);
    }
}
