/*
 * Exercises the networking layer: the role flags Net.Update sets, the Coms queues that send queued
 * RPCs a few per frame, announcing a networked pool to a peer, slot-ordered state serialisation,
 * and interpolation of server states. The constructor routes every outgoing RPC into _sent so the
 * tests can inspect them. Dispose unhooks that route and removes the type registration one test
 * adds. Tests that involve two machines replay a recorded call on a second view in the same
 * process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Networking;
using SeltaVel.Core.Pooling;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Widgets
{
    /// <summary>
    /// A pool of Shell that also carries a NetworkView, so the pool gets the view ID that its
    /// MakePool announcement sends.
    /// </summary>
    public class NetShellPool : GenericPool<Shell>
    {
        public override void Awake()
        {
            base.Awake();
            // Added after base.Awake; the announced ID is later compared with this component's
            // viewID.
            gameObject.AddComponent<NetworkView>();
        }

        /// <summary>
        /// Empty because Shell holds no state that needs clearing on reuse.
        /// </summary>
        public override void Reset() { }
    }

    /// <summary>
    /// The stand-in's legacy networking: every RPC sent lands in Sent, and a test passes it on to a
    /// peer's view in the same process.
    /// </summary>
    public class NetworkingTests : PoolWorld
    {
        /// <summary>
        /// Every RpcCall any NetworkView sends, in send order.
        /// </summary>
        private readonly List<RpcCall> _sent = new List<RpcCall>();

        public NetworkingTests()
        {
            // The receiver hook is static and shared by all views, which is why Dispose sets it
            // back to null.
            NetworkView.RpcReceiver = _sent.Add;
            // The Coms queues are reached through static members, so requests left by an earlier
            // test would otherwise count here.
            Coms.Clear();
        }

        public override void Dispose()
        {
            NetworkView.RpcReceiver = null;
            // Removes the name-to-type entry the pool test adds, so the next test again finds that
            // type unregistered.
            Get.ClassTypes.AllTypes.Remove(typeof(NetShellPool).ToString());
            base.Dispose();
        }

        [Fact]
        public void NetRolesFollowTheConnectionType()
        {
            var player = new NetworkPlayer(2);
            Net.Update(NetworkType.Client, player);
            Assert.True(Net.IsClient && Net.IsConnected);
            // As a client none of the other roles hold, and NotClient is false.
            Assert.False(Net.IsServer || Net.IsDisconnected || Net.NotClient);
            Assert.Equal(player, Net.NetworkPlayer);
            Assert.Equal("client machine", Net.Describe());

            Net.Update(NetworkType.Server, player);
            Assert.True(Net.IsServer && Net.IsConnected && Net.NotClient);
            Assert.Equal("host machine", Net.Describe());

            Net.Update(NetworkType.Disconnected, player);
            Assert.True(Net.IsDisconnected);
            Assert.False(Net.IsConnected);
            Assert.Equal("single player machine", Net.Describe());
        }

        /// <summary>
        /// Sends "Ping" with i to the other machines, and records i in done when the request is
        /// run, so a test can tell which requests went out.
        /// </summary>
        private static RpcRequest Ping(int i, List<int> done) =>
            new RpcRequest(n => n.RPC("Ping", RPCMode.Others, i)) { FnOnCall = () => done.Add(i) };

        [Fact]
        public void ComsSendFiveStandardCallsAndOneTransferCallPerFrame()
        {
            // One Coms on the default standard type and one switched to Transfer, each with the
            // NetworkView it sends through.
            var standard = new GameObject("coms");
            standard.AddComponent<NetworkView>();
            standard.AddComponent<Coms>();
            var transfer = new GameObject("transfer coms");
            transfer.AddComponent<NetworkView>();
            transfer.AddComponent<Coms>().ComsType = ComsType.Transfer;

            var done = new List<int>();
            for (var i = 0; i < 12; i++)
                Coms.AddRpc(Ping(i, done));
            Coms.AddTransferRpc(Ping(100, done));
            Coms.AddTransferRpc(Ping(101, done));

            // First frame: 5 standard plus 1 transfer gives 6 sent, leaving 12 - 5 = 7 standard
            // queued; the next two frames send 5 and 2 more and the second transfer.
            FrameDriver.Frame();
            Assert.Equal(6, _sent.Count);
            Assert.Equal(7, Coms.RequestCount);
            FrameDriver.Frame();
            FrameDriver.Frame();
            Assert.Equal(0, Coms.RequestCount);
            Assert.Equal(0, Coms.TransferRequestCount);
            Assert.Equal(Enumerable.Range(0, 12).Concat(new[] { 100, 101 }).OrderBy(i => i), done.OrderBy(i => i));
            Assert.All(_sent, c => Assert.Equal(RPCMode.Others, c.Mode));
            // The standard view's calls carry 0 to 11 in the order they were queued, so that queue
            // is first in, first out.
            Assert.Equal(Enumerable.Range(0, 12), _sent.Where(c => c.View.gameObject == standard).Select(c => (int)c.Args[0]));

            var instant = new GameObject("instant coms");
            instant.AddComponent<NetworkView>();
            instant.AddComponent<InstantComs>();
            // InstantComs sends at once with no frame run, so the newest sent call and the newest
            // done entry are both 7.
            InstantComs.GetSingleton().SendRpc(Ping(7, done));
            Assert.Equal(7, (int)_sent.Last().Args[0]);
            Assert.Equal(7, done.Last());
        }

        [Fact]
        public void NetworkedPoolIsAnnouncedAndAPeerBuildsItUnderTheSameViewId()
        {
            var coms = new GameObject("server coms");
            coms.AddComponent<NetworkView>();
            coms.AddComponent<InstantComs>();
            coms.AddComponent<CoreRpcs>();
            // As server, a networked pool is announced as soon as it is made.
            Net.Update(NetworkType.Server, default(NetworkPlayer));

            NetShellPool pool = Pooler.GetPool<NetShellPool>();
            RpcCall call = Assert.Single(_sent);
            Assert.Equal("MakePool", call.Name);
            Assert.Equal(RPCMode.Others, call.Mode);
            // Args[1] holds the view ID; the peer must build its pool under the same ID for state
            // sent to one view to reach the other.
            var viewId = (NetworkViewID)call.Args[1];
            Assert.Equal(viewId, pool.GetComponent<NetworkView>().viewID);

            // The peer has no such pool yet: the game registers its types by name.
            TestTearDown.PerformTeardown();
            // Set to false again after teardown, as PoolWorld's constructor does.
            Get.IsUnitTesting = false;
            // Teardown removed the pool, so this process now plays a peer that lacks it.
            Assert.False(Pooler.GetPoolOnlyIfExists(out NetShellPool _));
            Get.ClassTypes.AllTypes[typeof(NetShellPool).ToString()] = typeof(NetShellPool);
            var peer = new GameObject("client coms");
            peer.AddComponent<NetworkView>();
            peer.AddComponent<CoreRpcs>();
            // Replays the recorded name and arguments on the peer's view; the test requires
            // Receive to return true.
            Assert.True(peer.GetComponent<NetworkView>().Receive(call.Name, call.Args, new NetworkMessageInfo(1.0, default(NetworkPlayer), peer.GetComponent<NetworkView>())));

            Assert.True(Pooler.GetPoolOnlyIfExists(out NetShellPool made));
            // The peer makes its own pool object, under the announced view ID and the same POOLS
            // parent as a locally built pool.
            Assert.NotSame(pool, made);
            Assert.Equal(viewId, made.GetComponent<NetworkView>().viewID);
            Assert.Equal("POOLS", made.transform.parent.name);
        }

        /// <summary>
        /// Writes Outgoing but reads into the separate Incoming field, so zeroing Outgoing before
        /// the read proves each value came from the stream.
        /// </summary>
        private class Sync : ISerialisedOverNetwork
        {
            public float Outgoing;
            public float Incoming;
            public double Stamp;
            public void WriteStream(BitStream stream) => stream.Serialize(ref Outgoing);
            public void ReadStream(BitStream stream, double timestamp)
            {
                stream.Serialize(ref Incoming);
                Stamp = timestamp;
            }
        }

        [Fact]
        public void SerialisationInterfaceWritesAndReadsEachSlotInOrder()
        {
            // Adding the component brings a NetworkView that observes it with unreliable
            // synchronisation.
            var server = new GameObject("server").AddComponent<NetworkViewSerialisationInterface>();
            var client = new GameObject("client").AddComponent<NetworkViewSerialisationInterface>();
            NetworkView view = client.GetComponent<NetworkView>();
            Assert.Same(client, view.observed);
            Assert.Equal(NetworkStateSynchronization.Unreliable, view.stateSynchronization);

            Sync late = new Sync { Outgoing = 2f }, early = new Sync { Outgoing = 1f };
            // Registered as slot 7, then slot 3; values are written by slot number, so early goes
            // first whatever the registration order.
            NetworkViewSerialisationInterface.SetSerialisingObject(late, 7);
            NetworkViewSerialisationInterface.SetSerialisingObject(early, 3);
            // A slot already taken throws, and so does slot 20.
            Assert.Throws<ArgumentException>(() => NetworkViewSerialisationInterface.SetSerialisingObject(new Sync(), 3));
            Assert.Throws<ArgumentException>(() => NetworkViewSerialisationInterface.SetSerialisingObject(new Sync(), 20));

            var stream = new BitStream();
            server.OnSerializeNetworkView(stream, default(NetworkMessageInfo));
            early.Outgoing = late.Outgoing = 0f;
            // ToReader turns the written stream into one to read from; each ReadStream gets the
            // info's timestamp, 12.5.
            client.OnSerializeNetworkView(stream.ToReader(), new NetworkMessageInfo(12.5, default(NetworkPlayer), view));
            Assert.Equal(1f, early.Incoming);
            Assert.Equal(2f, late.Incoming);
            Assert.Equal(12.5, late.Stamp);
        }

        [Fact]
        public void InterpolationBlendsDelayedServerStatesAndExtrapolatesPastThem()
        {
            // Delay 0.2 renders 0.2 s behind the given time; both copy values of 1 take the
            // computed server state in full.
            var interp = new NetworkInterp { Delay = 0.2f, ServerCopySlerpValue = 1f, ServerCopySlerpValueExtrapolation = 1f, v_extrapIndex = 0 };
            interp.Reset();
            interp.NewState(new State(new[] { new Vector3(1, 0, 0) }, new[] { Quaternion.identity }, new[] { 1f }, 9.7));
            interp.NewState(new State(new[] { new Vector3(3, 0, 0) }, new[] { Quaternion.Euler(0, 90, 0) }, new[] { 3f }, 9.9));
            // A state at 9.8 is older than the newest at 9.9 and is not kept, so the count stays
            // 2.
            interp.NewState(new State(new[] { 5f }, 9.8));
            Assert.Equal(2, interp.GetStateCountForTesting());
            Assert.Equal(10f, interp.MessagesPerSecond, 3);

            // Rendered at 10.0 - 0.2 = 9.8, half way between the two states.
            State now = interp.CalculateStateNow(new State(new[] { Vector3.zero }, new[] { Quaternion.identity }, new[] { 0f }, 10.0));
            Assert.True(interp.IsResponding);
            // Half way from 1 to 3 gives 2 for the float and the x position, and half of the 0 to
            // 90 degree turn gives 45.
            Assert.Equal(2f, now.f[0], 4);
            Assert.Equal(2f, now.v[0].x, 4);
            Assert.Equal(45f, Quaternion.Angle(Quaternion.identity, now.r[0]), 2);

            // Rendered at 9.95, 0.05 past the newest: values run on at 10 per second.
            now = interp.CalculateStateNow(new State(new[] { Vector3.zero }, new[] { Quaternion.identity }, new[] { 0f }, 10.15));
            // Two states 0.2 s apart moving from 1 to 3 give 10 per second; 0.05 s past 9.9 that
            // is 3 + 0.5 = 3.5.
            Assert.Equal(3.5f, now.f[0], 3);
            Assert.Equal(3.5f, now.v[0].x, 3);

            // By default only a tenth of the way each call: 0 eases to 0.1 of 2.
            interp.ServerCopySlerpValue = 0.1f;
            now = interp.CalculateStateNow(new State(new[] { Vector3.zero }, new[] { Quaternion.identity }, new[] { 0f }, 10.0));
            Assert.Equal(0.2f, now.f[0], 4);
            // A client state without vectors takes the server's vector outright.
            now = interp.CalculateStateNow(new State(null, new[] { Quaternion.identity }, new[] { 0f }, 10.0));
            Assert.Equal(2f, now.v[0].x, 4);

            // At 20.0 the render time 19.8 is far beyond the newest state: the interpolator stops
            // responding and the client's own 0 is returned.
            now = interp.CalculateStateNow(new State(new[] { Vector3.zero }, new[] { Quaternion.identity }, new[] { 0f }, 20.0));
            Assert.False(interp.IsResponding);
            Assert.Equal(0f, now.f[0]);
        }
    }
}
