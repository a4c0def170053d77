// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public enum RPCMode
    {
        Server = 0,
        Others = 1,
        All = 2,
        OthersBuffered = 5,
        AllBuffered = 6
    }

    public enum NetworkStateSynchronization
    {
        Off = 0,
        ReliableDeltaCompressed = 1,
        Unreliable = 2
    }

    public enum NetworkPeerType
    {
        Disconnected = 0,
        Server = 1,
        Client = 2,
        Connecting = 3
    }

    public enum ConnectionTesterStatus
    {
        Error = -2,
        Undetermined = -1,
        PublicIPIsConnectable = 2,
        PublicIPPortBlocked = 3,
        PublicIPNoServerStarted = 4,
        LimitedNATPunchthroughPortRestricted = 5,
        LimitedNATPunchthroughSymmetric = 6,
        NATpunchthroughFullCone = 7,
        NATpunchthroughAddressRestrictedCone = 8
    }

    /// <summary>A peer in the session, known by its index.</summary>
    public partial struct NetworkPlayer : IEquatable<NetworkPlayer>
    {
        public NetworkPlayer(int index) { this.index = index; }

        public int index { get; }
        /// <summary>
        /// Every player reports this fixed address and port 0 here, while Unity gives the peer's
        /// real address and port.
        /// </summary>
        public string ipAddress => "127.0.0.1";
        public int port => 0;

        public bool Equals(NetworkPlayer other) => index == other.index;
        public override bool Equals(object obj) => obj is NetworkPlayer p && Equals(p);
        public override int GetHashCode() => index;
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) => a.index == b.index;
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) => a.index != b.index;
        public override string ToString() => index.ToString();
    }

    /// <summary>Identifies a NetworkView across peers; 0 is unassigned.</summary>
    public partial struct NetworkViewID : IEquatable<NetworkViewID>
    {
        public NetworkViewID(int id, NetworkPlayer owner) { this.id = id; this.owner = owner; }

        public int id { get; }
        public NetworkPlayer owner { get; }
        public bool isMine => owner == Network.player;
        public static NetworkViewID unassigned => default(NetworkViewID);

        public bool Equals(NetworkViewID other) => id == other.id && owner == other.owner;
        public override bool Equals(object obj) => obj is NetworkViewID v && Equals(v);
        public override int GetHashCode() => id;
        public static bool operator ==(NetworkViewID a, NetworkViewID b) => a.Equals(b);
        public static bool operator !=(NetworkViewID a, NetworkViewID b) => !a.Equals(b);
        public override string ToString() => "AllocatedID: " + id;
    }

    public partial struct NetworkMessageInfo
    {
        public NetworkMessageInfo(double timestamp, NetworkPlayer sender, NetworkView networkView)
        {
            this.timestamp = timestamp;
            this.sender = sender;
            this.networkView = networkView;
        }

        public double timestamp { get; }
        public NetworkPlayer sender { get; }
        public NetworkView networkView { get; }
    }

    /// <summary>
    /// No network runs here. The role flags and test results are plain settable values
    /// (disconnected, Undetermined and no public address unless set); time runs with real time.
    /// </summary>
    public static partial class Network
    {
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static int _lastViewId;

        /// <summary>
        /// Seconds from a local stopwatch started with this class; Unity's Network.time is a
        /// network clock synchronised with the server.
        /// </summary>
        public static double time => Clock.Elapsed.TotalSeconds;
        /// <summary>
        /// Settable flags that are only stored here; in Unity isServer and isClient are read-only
        /// and follow the real connection.
        /// </summary>
        public static bool isServer { get; set; }
        public static bool isClient { get; set; }
        public static NetworkPlayer player { get; set; }
        public static NetworkPeerType peerType => isServer ? NetworkPeerType.Server : isClient ? NetworkPeerType.Client : NetworkPeerType.Disconnected;

        /// <summary>What TestConnection, TestConnectionNAT and HavePublicAddress report.</summary>
        public static ConnectionTesterStatus ConnectionTestResult { get; set; } = ConnectionTesterStatus.Undetermined;
        public static ConnectionTesterStatus NatTestResult { get; set; } = ConnectionTesterStatus.Undetermined;
        public static bool PublicAddress { get; set; }

        /// <summary>
        /// No test runs in this stub: both overloads return ConnectionTestResult and forceTest is
        /// ignored, while Unity runs a connection test.
        /// </summary>
        public static ConnectionTesterStatus TestConnection() => ConnectionTestResult;
        public static ConnectionTesterStatus TestConnection(bool forceTest) => ConnectionTestResult;
        public static ConnectionTesterStatus TestConnectionNAT() => NatTestResult;
        public static bool HavePublicAddress() => PublicAddress;

        /// <summary>A new view ID owned by this player: 1, 2, 3...</summary>
        public static NetworkViewID AllocateViewID() => new NetworkViewID(Interlocked.Increment(ref _lastViewId), player);
    }
}
