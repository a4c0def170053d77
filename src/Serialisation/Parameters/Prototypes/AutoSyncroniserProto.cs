/*
 * Keeps multiplayer copies of registered PrototypeSystems in step. Each registered set gets a
 * unique 64-bit sync id and a callback to this object. Its change notifications fill the Changed
 * and LocalChanges sets. RunTheSync serialises every changed set into one byte stream keyed by
 * sync id and sends it by RPC to the other peers. SyncStream applies such a stream by loading each
 * record into the set with the matching id.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class AutoSyncroniserProto : IAutoSyncProto, ISetCallback
    {
        private const byte _bytesToWriteWith = 8;

        /// <summary>
        /// One shared scratch buffer for all instances; a single sync's output must fit within it
        /// before being copied out.
        /// </summary>
        private static byte[] fullArray = new byte[100000];
        private readonly Version _version;

        public AutoSyncroniserProto()
        {
            // Captured once and passed to every load in SyncStream. Without a game object it falls
            // back to 0.0.
            _version = Get.Game?.GetAsVersionObject() ?? new Version(0, 0);
        }

        public bool WriteHeader => false;
        public Dictionary<ulong, PrototypeSystem> Parameters { get; private set; } = new Dictionary<ulong, PrototypeSystem>();

        public HashSet<PrototypeSystem> Changed = new HashSet<PrototypeSystem>();
        public HashSet<PrototypeSystem> LocalChanges = new HashSet<PrototypeSystem>();

        bool _once = false;

        /// <summary>
        /// The callback is attached even when the id collides, but only the first set with a given
        /// id receives incoming data.
        /// </summary>
        void IAutoSyncProto.AddParameters(PrototypeSystem p, Vector3i localPosition)
        {
            p.CallbackToChangeSyncroniser = this;
            // The id combines the block's local position with the set's index, so several sets on
            // one block stay distinct.
            p.SyncingSetId = PositionToUniqueId.GenAnUnsignedId(localPosition.x, localPosition.y, localPosition.z, p.SetIndex);

            if (Parameters.ContainsKey(p.SyncingSetId))
                AdvLogger.Log(LogPriority.Major, $"Already contains these parameters for LP {localPosition} with set index {p.SetIndex} producing SyncId {p.SyncingSetId}. Set is {p}.", LogOptions._AlertDevInGame);
            else
                Parameters.Add(p.SyncingSetId, p);
        }

        void IAutoSyncProto.AddParameters(PrototypeSystem p, ulong baseId)
        {
            p.CallbackToChangeSyncroniser = this;
            // Example: baseId 1000 with SetIndex 2 gives sync id 1002. Base ids closer together
            // than the set count would collide.
            p.SyncingSetId = baseId + p.SetIndex;

            if (Parameters.ContainsKey(p.SyncingSetId))
                AdvLogger.Log(LogPriority.Major, $"Already contains these parameters for LP {baseId} with set index {p.SetIndex} producing SyncId {p.SyncingSetId}. Set is {p}.", LogOptions._AlertDevInGame);
            else
                Parameters.Add(p.SyncingSetId, p);
        }

        void IAutoSyncProto.RemoveParameters(PrototypeSystem p)
        {
            if (!Parameters.ContainsKey(p.SyncingSetId))
                return;

            Parameters.Remove(p.SyncingSetId);
            p.CallbackToChangeSyncroniser = null;
        }

        void IAutoSyncProto.RunTheSync(NetworkView networkView, string rpcName)
        {
            // Runs before the disconnect check, so the one-off wipe happens even while offline.
            FirstFrameWipe();

            // While disconnected, Changed is left untouched and keeps accumulating until a
            // connected sync sends it.
            if (Net.IsDisconnected)
                return;

            try
            {
                var b = GetByteArray(Changed);

                SentBytesThisFrame = b.Length;

                if (b.Length != 0) networkView?.RPC(rpcName, RPCMode.Others, b);
            }
            catch (System.Exception e)
            {
                AdvLogger.LogException("Unhandled exception doing MP synch on our block data", e, LogOptions._AlertDevInGame);
            }
        }

        /// <summary>
        /// Only the first call acknowledges and discards every pending change. Later calls do
        /// nothing.
        /// </summary>
        public void FirstFrameWipe()
        {
            if (!_once)
            {
                AdvLogger.LogInfo($"Wiping {Changed.Count} multiplayer change requests as we presume we are loading", LogOptions.None);

                foreach (var pS in Changed) pS.MultiplayerChangeAcknowledged();
                Changed.Clear();

                _once = true;
            }
        }

        /// <summary>
        /// Runs the queued local change functions once per set, however many times each set
        /// reported, and then empties the queue.
        /// </summary>
        public void PushLocalChanges()
        {
            foreach (var p in LocalChanges) p.RunLocalChangeFunction();
            LocalChanges.Clear();
        }

        public int SentBytesThisFrame { get; private set; }
        public int ReceivedBytesThisFrame { get; private set; }

        /// <summary>
        /// Nulls the collections afterwards, so the object cannot be used again after cleanup.
        /// </summary>
        public void CleanUp()
        {
            foreach (var pS in Parameters.Values) pS.CleanUp();

            Parameters.Clear();
            Parameters = null;
            Changed.Clear();
            LocalChanges.Clear();
            Changed = null;
            LocalChanges = null;
        }

        /// <summary>
        /// Each record is the set's changed values framed with its sync id in 8 bytes. Sets that
        /// wrote nothing are acknowledged but add no bytes. The set passed in is emptied, and the
        /// result is trimmed to the bytes actually used.
        /// </summary>
        public static byte[] GetByteArray(HashSet<PrototypeSystem> changed)
        {
            uint cursor = 0;

            foreach (var p in changed)
            {
                var saver = new SuperSaverBytesWithId(true);
                p.Save(saver, SaveCriteria.MultiplayerSyncOfChanges);
                if (saver.AnythingWritten) saver.Serialise(fullArray, ref cursor, p.SyncingSetId, _bytesToWriteWith);
                p.MultiplayerChangeAcknowledged();
            }

            changed.Clear();

            var b = new byte[cursor];
            for (var index = 0; index < cursor; index++)
                b[index] = fullArray[index];
            return b;
        }

        void IAutoSyncProto.SyncStream(byte[] changes)
        {
            ReceivedBytesThisFrame = changes.Length;

            var loader = new SuperSaverBytesWithId(false);
            uint cursor = 0;

            // Deserialise advances the cursor even for unknown ids, so records for unregistered
            // sets are skipped without desynchronising the stream.
            while (cursor < changes.Length)
            {
                loader.Deserialise(changes, ref cursor, _bytesToWriteWith);

                PrototypeSystem p;
                if (Parameters.TryGetValue(loader.Id, out p)) p.Load(loader, SaveCriteria.MultiplayerSyncOfChanges, _version);
            }
        }

        /// <summary>
        /// Both callbacks only queue the set; the real work happens later in RunTheSync or
        /// PushLocalChanges.
        /// </summary>
        bool ISetCallback.WeHaveChanged(PrototypeSystem prototypeSystem)
        {
            Changed.Add(prototypeSystem);
            return true;
        }

        bool ISetCallback.CallLocalChangeFunction(PrototypeSystem prototypeSystem)
        {
            LocalChanges.Add(prototypeSystem);
            return true;
        }
    }
}
