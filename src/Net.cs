/*
 * Holds the current network role and local player as static state that Update replaces, and
 * exposes the role both as a type and as derived boolean flags.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core
{
    public static class Net
    {
        public static NetworkPlayer NetworkPlayer { get; private set; }

        /// <summary>
        /// These defaults match the Disconnected state, so they hold before any Update call.
        /// </summary>
        public static NetworkType NetworkType { get; private set; } = NetworkType.Disconnected;

        public static bool IsClient { get; private set; }

        public static bool IsServer { get; private set; }

        public static bool IsDisconnected { get; private set; } = true;

        public static bool IsConnected { get; private set; }

        public static bool NotClient => !IsClient;

        /// <summary>
        /// All the flags are recomputed together from the type so they cannot disagree. A type
        /// value other than the three named leaves IsClient, IsServer, IsDisconnected and
        /// IsConnected all false.
        /// </summary>
        public static void Update(NetworkType type, NetworkPlayer player)
        {
            NetworkType = type;
            NetworkPlayer = player;

            IsClient = type == NetworkType.Client;

            IsServer = type == NetworkType.Server;

            IsDisconnected = type == NetworkType.Disconnected;

            IsConnected = type == NetworkType.Client || type == NetworkType.Server;
        }

        public static string Describe()
        {
            switch (NetworkType)
            {
                case NetworkType.Disconnected:
                    return "single player machine";
                case NetworkType.Client:
                    return "client machine";
                case NetworkType.Server:
                    return "host machine";
                default:
                    // Any other enum value throws instead of returning a description.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
