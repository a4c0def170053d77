/*
 * Routes a NetworkView's state sync through up to 20 ISerialisedOverNetwork objects. They sit in
 * fixed slots of a static list shared by every instance. Objects claim a slot with
 * SetSerialisingObject, and OnSerializeNetworkView visits each filled slot in ascending order,
 * either writing or reading with the message timestamp. Both sides walk the slots in the same
 * order, so matching registrations keep the stream aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SeltaVel.Core.Networking
{
    public class NetworkViewSerialisationInterface : MonoBehaviour
    {
        private const int MaxComponents = 20;
        private static readonly List<ISerialisedOverNetwork> SerialisedObjects = new List<ISerialisedOverNetwork>();
        private NetworkView _myNetworkView;

        static NetworkViewSerialisationInterface()
        {
            TestTearDown.RegisterForStaticReset(TeardownPhase.SecondLast, TearDown);
            // The list is pre-filled with 20 nulls so that indexing by slot works; TearDown
            // restores the same shape.
            for (int i = 0; i < MaxComponents; i++) SerialisedObjects.Add(null);
        }

        private static void TearDown()
        {
            SerialisedObjects.Clear();
            for (int i = 0; i < MaxComponents; i++) SerialisedObjects.Add(null);
        }

        public void Awake()
        {
            _myNetworkView = GetComponent<NetworkView>();
            // Only a NetworkView created here is set to observe this component unreliably; an
            // existing one is used as it is.
            if (_myNetworkView == null)
            {
                _myNetworkView = gameObject.AddComponent<NetworkView>();
                _myNetworkView.observed = this;
                _myNetworkView.stateSynchronization = NetworkStateSynchronization.Unreliable;
            }
        }

        public static void SetSerialisingObject(ISerialisedOverNetwork thing, int order)
        {
            if (order >= MaxComponents || order < 0)
            {
                throw new ArgumentException("Order must be between 0 and 19 inclusive");
            }

            // Each slot holds one object for the life of the list, and only the registered
            // teardown frees slots.
            if (SerialisedObjects[order] != null)
            {
                throw new ArgumentException($"Slot already taken by {SerialisedObjects[order]}");
            }

            SerialisedObjects[order] = thing;
        }

        public void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
        {
            if (stream.isWriting)
            {
                foreach (var obj in SerialisedObjects.Where(t => t != null))
                {
                    obj.WriteStream(stream);
                }
            }
            else
            {
                foreach (var obj in SerialisedObjects.Where(t => t != null))
                {
                    obj.ReadStream(stream, info.timestamp);
                }
            }
        }
    }
}
