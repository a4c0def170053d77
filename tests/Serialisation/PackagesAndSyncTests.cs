/*
 * Tests three parts of set serialisation: saving and loading the child sets of a package manager
 * as full or delta saves, copying and pasting values between sets and whole blocks, and
 * multiplayer auto-sync. In the sync tests the host syncroniser's RPCs are caught in a list
 * instead of going out, and each one is handed by hand to the peer's NetworkView, whose
 * SyncReceiver passes the bytes to the peer syncroniser. A set is registered with AddParameters, a
 * first RunTheSync takes its values as loaded, and only changes made after that are sent.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Serialisation
{
    /// <summary>The peer's end of the wire: the RPC the syncroniser sends lands here.</summary>
    public class SyncReceiver : MonoBehaviour
    {
        /// <summary>
        /// Assigned by the test right after AddComponent; it has to be set before any RPC is
        /// delivered to this component.
        /// </summary>
        public IAutoSyncProto Sync;

        /// <summary>
        /// Its name matches the string given to RunTheSync, and the peer view's Receive looks the
        /// method up by that name.
        /// </summary>
        [RPC]
        private void ApplySettings(byte[] changes) => Sync.SyncStream(changes);
    }

    /// <summary>Job 4: child sets of a PackageManager.</summary>
    public class PackageManagerTests : SerialisationWorld
    {
        /// <summary>
        /// Writes the set with the given criteria and turns the writer into a reader, so Load reads
        /// back exactly those bytes.
        /// </summary>
        private static SuperSaverBytesWithId Saved(PrototypeSystem set, SaveCriteria criteria)
        {
            var writer = new SuperSaverBytesWithId(true);
            set.Save(writer, criteria);
            return writer.ConvertToReader();
        }

        /// <summary>
        /// Ids are handed out from 0 in order, so levels 2, 3, 4 become ids 0, 1, 2 with those
        /// levels.
        /// </summary>
        private static Hangar WithCrafts(uint uniqueId, params int[] levels)
        {
            var hangar = new Hangar(uniqueId);
            foreach (var level in levels)
                hangar.NewPackage(new Craft(0)).Level.Us = level;
            return hangar;
        }

        [Fact]
        public void AFullSaveOfTheChildrenLoadsIntoAnEmptyManager()
        {
            var a = WithCrafts(500, 2, 3, 4);
            // Dropping id 1 leaves a gap that the load has to keep.
            a.RemovePackage(a.GetSystem(1));

            var b = new Hangar(500);
            Assert.True(b.Load(Saved(a, SaveCriteria.SavingOfNonDefaultValues), SaveCriteria.SavingOfNonDefaultValues, null));

            Assert.Equal(new uint[] { 0, 2 }, b.Packages.Select(p => p.UniqueId));
            Assert.Equal(new[] { 2, 4 }, b.Packages.Select(p => p.Level.Us));
            // The next id is 3, not 2: the load moves the id counter past the highest loaded id
            // instead of counting the packages.
            Assert.Equal(3u, b.NewPackage(new Craft(0)).UniqueId);
        }

        [Fact]
        public void AFullLoadKeepsListedChildrenAddsMissingOnesAndRemovesTheRest()
        {
            var a = WithCrafts(500, 2, 3, 4);
            a.RemovePackage(a.GetSystem(1));
            var b = WithCrafts(500, 9, 7);
            // b holds ids 0 and 1 with levels 9 and 7.
            var kept = b.GetSystem(0);

            b.Load(Saved(a, SaveCriteria.SavingOfNonDefaultValues), SaveCriteria.SavingOfNonDefaultValues, null);

            // Id 0 is in the save and in b, so the existing object is kept and only its level is
            // overwritten, from 9 to 2.
            Assert.Same(kept, b.GetSystem(0));
            Assert.Equal(2, kept.Level.Us);
            // Id 1 is missing from the save and is removed; id 2 is missing from b and is added
            // with level 4.
            Assert.Null(b.GetSystem(1));
            Assert.Equal(4, b.GetSystem(2).Level.Us);
            // A single craft's save does not load into a hangar, and Load reports that as false.
            Assert.False(new Hangar(500).Load(Saved(new Craft(7), SaveCriteria.SavingOfNonDefaultValues), SaveCriteria.SavingOfNonDefaultValues, null));
        }

        [Fact]
        public void ADeltaSaveCarriesAdditionsRemovalsAndChangedChildrenOnly()
        {
            IAutoSyncProto sync = new AutoSyncroniserProto();
            var a = WithCrafts(500, 1, 1, 1);
            var b = WithCrafts(500, 1, 1, 1);
            sync.AddParameters(a, 0UL);
            // Registering with the syncroniser and saving once sets the baseline; these bytes are
            // thrown away.
            a.Save(new SuperSaverBytesWithId(true), SaveCriteria.MultiplayerSyncOfChanges);

            a.RemovePackage(a.GetSystem(1));
            a.NewPackage(new Craft(0)).Level.Us = 6;
            a.GetSystem(2).Level.Us = 8;
            // After the baseline a is changed three ways: id 1 removed, id 3 added with level 6,
            // id 2 set to 8.
            b.Load(Saved(a, SaveCriteria.MultiplayerSyncOfChanges), SaveCriteria.MultiplayerSyncOfChanges, null);

            Assert.Equal(new uint[] { 0, 2, 3 }, b.Packages.Select(p => p.UniqueId));
            // Id 0 is unchanged and carried nowhere, yet b keeps its own copy at level 1.
            Assert.Equal(new[] { 1, 8, 6 }, b.Packages.Select(p => p.Level.Us));
            Assert.Equal(1u, Assert.Single(b.RemovedBySync).UniqueId);

            var again = new SuperSaverBytesWithId(true);
            a.Save(again, SaveCriteria.MultiplayerSyncOfChanges);
            // The delta above used up the changes, so a second delta save writes nothing.
            Assert.False(again.AnythingWritten);
        }
    }

    /// <summary>Job 5: copy and paste of sets.</summary>
    public class CopyPasteTests : SerialisationWorld
    {
        [Fact]
        public void APastedSetTakesTheCopiedValuesExceptThoseNotForCopying()
        {
            var a = new Settings(1);
            a.Power.Us = 7f;
            a.Name.Us = "Gun";
            a.Scratch.Us = 9;
            a.NotCopied.Us = 4;
            CopyPaster.Copy(a);

            var b = new Settings(1);
            b.NotCopied.Us = 2;
            Assert.True(CopyPaster.ReadyToPaste(b));
            // NotCopied is excluded from copying, so b keeps its 2 while Power, Name and Scratch
            // take a's values.
            CopyPaster.Paste(b);

            Assert.Equal(7f, b.Power.Us);
            Assert.Equal("Gun", b.Name.Us);
            Assert.Equal(9, b.Scratch.Us);
            Assert.Equal(2, b.NotCopied.Us);
        }

        [Fact]
        public void APasteIsAChangeToSendOnAndOnlyGoesToTheCopiedType()
        {
            var a = new Settings(1);
            a.Power.Us = 7f;
            CopyPaster.Copy(a);
            var b = new Settings(1);
            var kinds = new List<ChangeFunctionCallType>();
            // Records the call type of each change to Power.
            b.Power.SetChangeAction((now, was, type) => kinds.Add(type));

            CopyPaster.Paste(b);

            Assert.Equal(ChangeFunctionCallType.Paste, Assert.Single(kinds));
            // The paste fires exactly one change of type Paste and raises the change flag, so
            // auto-sync treats it like any other edit.
            Assert.True(b.Power.GetAndResetChangeFlag());
            var craft = new Craft(1);
            Assert.False(CopyPaster.ReadyToPaste(craft));
            CopyPaster.Paste(craft);
            // A Craft is not the copied type, so the paste does nothing and it keeps level 1.
            Assert.Equal(1, craft.Level.Us);
        }

        [Fact]
        public void PastingEmptyTextAndAnEmptyListEmptiesThem()
        {
            var a = new Settings(1);
            a.Name.Us = "";
            CopyPaster.Copy(a);
            var b = new Settings(1);
            b.Name.Us = "Other";
            b.Ammo.Add(1);

            // An empty string and an empty list are pasted over b's values instead of being
            // skipped as empty.
            CopyPaster.Paste(b);

            Assert.Equal("", b.Name.Us);
            Assert.Empty(b.Ammo.Us);
        }

        [Fact]
        public void EverySetOfABlockIsCopiedAndPastedTogether()
        {
            var t1 = new Turret();
            t1.Main.Power.Us = 7f;
            t1.Aux.Level.Us = 3;
            // Before anything has been copied there is nothing to paste, so the paste fails.
            Assert.False(RootCopyPaster.Paste(t1));
            Assert.True(RootCopyPaster.Copy(t1));

            var t2 = new Turret();
            Assert.True(RootCopyPaster.ReadyToPaste(t2));
            Assert.True(RootCopyPaster.Paste(t2));

            Assert.Equal(7f, t2.Main.Power.Us);
            Assert.Equal(3, t2.Aux.Level.Us);
        }

        [Fact]
        public void ABlockReadBackAsANonDefaultSaveResetsWhatTheSaveLeftOut()
        {
            var t1 = new Turret();
            t1.Main.NotCopied.Us = 4;
            // Only NotCopied differs from its default, so the saved data holds that value alone.
            var data = RootCopyPaster.Serialize(t1, SaveCriteria.SavingOfNonDefaultValues);
            var t2 = new Turret();
            t2.Main.Power.Us = 8f;

            RootCopyPaster.Deserialize(t2, data, SaveCriteria.SavingOfNonDefaultValues);

            // Power was 8 on t2 and was left out of the save, so it returns to its default, 5;
            // unlike a paste, this path also brings NotCopied across.
            Assert.Equal(5f, t2.Main.Power.Us);
            Assert.Equal(4, t2.Main.NotCopied.Us);
        }
    }

    /// <summary>Job 6: multiplayer auto-sync through NetworkView.RPC.</summary>
    public class AutoSyncTests : SerialisationWorld
    {
        private readonly List<RpcCall> _sent = new List<RpcCall>();
        private readonly NetworkView _hostView;
        private readonly NetworkView _peerView;
        private readonly IAutoSyncProto _hostSync = new AutoSyncroniserProto();
        private readonly IAutoSyncProto _peerSync = new AutoSyncroniserProto();

        /// <summary>
        /// xUnit builds a fresh instance for each test, so each test gets new views and
        /// syncronisers; acting as server lets the host send.
        /// </summary>
        public AutoSyncTests()
        {
            FrameDriver.Reset();
            NetworkView.RpcReceiver = _sent.Add;
            Net.Update(NetworkType.Server, default(NetworkPlayer));
            _hostView = new GameObject("host").AddComponent<NetworkView>();
            var peer = new GameObject("peer");
            _peerView = peer.AddComponent<NetworkView>();
            peer.AddComponent<SyncReceiver>().Sync = _peerSync;
        }

        /// <summary>
        /// The RPC hook is static and is cleared here so later tests don't add to this list.
        /// </summary>
        public override void Dispose()
        {
            NetworkView.RpcReceiver = null;
            FrameDriver.Reset();
            base.Dispose();
        }

        /// <summary>
        /// Checks that the RPC was aimed at the other players and that the peer found a method with
        /// that name.
        /// </summary>
        private void Deliver(RpcCall call)
        {
            Assert.Equal(RPCMode.Others, call.Mode);
            Assert.True(_peerView.Receive(call.Name, call.Args, new NetworkMessageInfo(1.0, default(NetworkPlayer), _peerView)));
        }

        [Fact]
        public void AChangedSettingReachesThePeerThroughTheRpc()
        {
            var hostSet = new Settings(1);
            var peerSet = new Settings(1);
            _hostSync.AddParameters(hostSet, 1000UL);
            _peerSync.AddParameters(peerSet, 1000UL);
            hostSet.Power.Us = 6f; // before the first sync: taken as loading and not sent
            _hostSync.RunTheSync(_hostView, "ApplySettings");
            // Nothing is sent, as noted above.
            Assert.Empty(_sent);

            hostSet.Power.Us = 7.5f;
            // NotSynced is never sent, so the peer stays at 0.
            hostSet.NotSynced.Us = 3;
            _hostSync.RunTheSync(_hostView, "ApplySettings");
            Deliver(Assert.Single(_sent));

            Assert.Equal(7.5f, peerSet.Power.Us);
            Assert.Equal(0, peerSet.NotSynced.Us);
            // Id 8 bytes + header length 2 + legacy 2 + data length 2, then slot (2) length (1) float (4).
            Assert.Equal(21, _hostSync.SentBytesThisFrame);
            // The peer counts the same 21 bytes as received.
            Assert.Equal(21, _peerSync.ReceivedBytesThisFrame);
            // Applying incoming changes does not queue them to be sent back.
            Assert.Empty(((AutoSyncroniserProto)_peerSync).Changed);

            _hostSync.RunTheSync(_hostView, "ApplySettings");
            // A sync with no new changes sends nothing, so the list still holds one call.
            Assert.Single(_sent);
        }

        [Fact]
        public void ASetAfterAManagerInTheSameStreamIsReadFromItsOwnRecord()
        {
            // The hangar and the settings are registered in the same stream, so one RPC carries
            // both and each has to be read from its own record.
            var hostHangar = new Hangar(500) { SetIndex = 1 };
            var peerHangar = new Hangar(500) { SetIndex = 1 };
            foreach (var hangar in new[] { hostHangar, peerHangar })
            {
                hangar.NewPackage(new Craft(0));
                hangar.NewPackage(new Craft(0));
            }
            var hostSet = new Settings(1);
            var peerSet = new Settings(1);
            _hostSync.AddParameters(hostHangar, 1000UL);
            _peerSync.AddParameters(peerHangar, 1000UL);
            _hostSync.AddParameters(hostSet, 1000UL);
            _peerSync.AddParameters(peerSet, 1000UL);
            // This first sync is the baseline; the changes made after it travel together.
            _hostSync.RunTheSync(_hostView, "ApplySettings");

            hostHangar.GetSystem(1).Level.Us = 4;
            hostSet.On.Us = true;
            _hostSync.RunTheSync(_hostView, "ApplySettings");
            Deliver(Assert.Single(_sent));

            Assert.Equal(4, peerHangar.GetSystem(1).Level.Us);
            Assert.True(peerSet.On.Us);
        }

        [Fact]
        public void NothingIsSentWhileDisconnectedAndTheChangeWaits()
        {
            var hostSet = new Settings(1);
            var peerSet = new Settings(1);
            _hostSync.AddParameters(hostSet, 1000UL);
            _peerSync.AddParameters(peerSet, 1000UL);
            _hostSync.RunTheSync(_hostView, "ApplySettings");
            // While disconnected, the change is held and goes out on the first sync after
            // reconnecting.
            Net.Update(NetworkType.Disconnected, default(NetworkPlayer));

            hostSet.On.Us = true;
            _hostSync.RunTheSync(_hostView, "ApplySettings");
            Assert.Empty(_sent);

            Net.Update(NetworkType.Server, default(NetworkPlayer));
            _hostSync.RunTheSync(_hostView, "ApplySettings");
            Deliver(Assert.Single(_sent));
            Assert.True(peerSet.On.Us);
        }
    }
}
