/*
 * Syncs prototype parameters over the network: parameters are registered by local position or by
 * base id, local changes are pushed, syncs run through a NetworkView RPC name and byte streams,
 * and sent and received bytes are counted per frame.
 */
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public interface IAutoSyncProto
    {
        void RunTheSync(NetworkView NV, string rpcName);

        void SyncStream(byte[] changes);

        void AddParameters(PrototypeSystem p, Vector3i LP);

        void AddParameters(PrototypeSystem p, ulong baseId);

        void RemoveParameters(PrototypeSystem p);

        void PushLocalChanges();

        int SentBytesThisFrame { get; }

        int ReceivedBytesThisFrame { get; }

        void CleanUp();
    }
}
