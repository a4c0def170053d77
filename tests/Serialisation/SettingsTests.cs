/*
 * Tests single settings and the groups built from them. VarTests drive settings directly:
 * listeners, change flags, locking, sync types, clamping, wrapping and rounding. SettingGroupTests
 * save a group into a SuperSaverBytesWithId, turn it into a reader with ConvertToReader and load a
 * fresh group from it. They check which slots each SaveCriteria writes and how loads reset, clamp,
 * convert old versions and match headers. Clash, Untagged, HalfUnits and Legacy are small groups
 * that reach the refusal and upgrade paths.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Units;
using SeltaVel.Core.Widgets;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Serialisation
{
    /// <summary>
    /// Both settings use slot 0, so constructing this group throws "Index not unique for ".
    /// </summary>
    public class Clash : PrototypeSystem
    {
        [Variable(0, "A", "")]
        public Var<int> A { get; } = new Var<int>(0);

        [Variable(0, "B", "")]
        public Var<int> B { get; } = new Var<int>(0);

        public Clash(uint uniqueId) : base(uniqueId)
        {
        }
    }

    /// <summary>
    /// A public setting with neither Variable nor IgnoreVariable, so constructing this group
    /// throws.
    /// </summary>
    public class Untagged : PrototypeSystem
    {
        public Var<int> A { get; } = new Var<int>(0);

        public Untagged(uint uniqueId) : base(uniqueId)
        {
        }
    }

    /// <summary>Doubles a range saved by versions From..To, which stored it in half units.</summary>
    public class HalfUnits : UpgradeIfDeprecated
    {
        /// <summary>
        /// Both ends count: loads from 1.0 and 2.0 are converted, while 0.9, 2.0.1 and a null
        /// version are not.
        /// </summary>
        public HalfUnits(string from, string to)
        {
            From = new Version(from);
            To = new Version(to);
        }

        public override void Convert(object var)
        {
            var range = (Var<float>)var;
            // A stored 3 loads as 6.
            range.Us = range.Us * 2;
        }
    }

    public class Legacy : PrototypeSystem
    {
        [Variable(0, "Range", "")]
        [HalfUnits("1.0", "2.0")]
        public Var<float> Range { get; } = new Var<float>(1f);

        public Legacy(uint uniqueId) : base(uniqueId)
        {
        }
    }

    /// <summary>Job 1: observable settings.</summary>
    public class VarTests : SerialisationWorld
    {
        [Fact]
        public void ClampedSettingTracksItsDefaultAndCallsItsListener()
        {
            var level = new Var01(0.25f) { ErrorIfNoChangeCallback = false };
            var changes = new List<(float now, float was, ChangeFunctionCallType type)>();
            level.SetChangeAction((now, was, type) => changes.Add((now, was, type)));

            // Var01 clamps 1.5 down to 1; the change flag reads true once, then the read clears
            // it.
            level.Us = 1.5f;
            Assert.Equal(1f, level.Us);
            Assert.False(level.RetainsDefaultValue());
            Assert.True(level.GetAndResetChangeFlag());
            Assert.False(level.GetAndResetChangeFlag());

            // Reset returns to the 0.25 default and reaches the change listener as an ordinary
            // VariableUpdate.
            level.Reset();
            Assert.Equal(0.25f, level.Us);
            Assert.True(level.RetainsDefaultValue());
            Assert.Equal(new[] { (1f, 0.25f, ChangeFunctionCallType.VariableUpdate), (0.25f, 1f, ChangeFunctionCallType.VariableUpdate) }, changes);
        }

        [Fact]
        public void HowAChangeArrivesDecidesWhichListenersRunAndWhetherItIsSentOn()
        {
            var v = new Var<int>(1) { ErrorIfNoChangeCallback = false };
            var seen = new List<string>();
            v.SetChangeAction((now, was, type) => seen.Add($"change {was}->{now} {type}"));
            v.SetJustSetAction((now, type) => seen.Add($"set {now} {type}"));

            // Setting the value it already holds runs only the just-set listener, not the change
            // listener.
            v.Us = 1;
            // While locked, a local write is dropped, but a synced change still lands, reported as
            // Sync and without raising the change flag.
            v.Locked = true;
            v.Us = 5;
            Assert.Equal(1, v.Us);
            v.SyncedChange(5, SaveCriteria.MultiplayerSyncOfChanges);
            v.Locked = false;
            Assert.False(v.GetAndResetChangeFlag());
            // LocalOnly runs both listeners as VariableUpdate yet leaves the flag clear; None,
            // below, runs only the just-set listener.
            v.ControlSyncType(6, ChangeResponseType.LocalOnly);
            Assert.False(v.GetAndResetChangeFlag());
            v.ControlSyncType(7, ChangeResponseType.None);
            Assert.False(v.GetAndResetChangeFlag());
            // A paste arrives as Paste and, unlike a sync, raises the change flag.
            v.SyncedChange(8, SaveCriteria.CopyPastingOfEverything);
            Assert.True(v.GetAndResetChangeFlag());

            Assert.Equal(new[]
            {
                "set 1 VariableUpdate",
                "change 1->5 Sync", "set 5 Sync",
                "change 5->6 VariableUpdate", "set 6 VariableUpdate",
                "set 7 VariableUpdate",
                "change 7->8 Paste", "set 8 Paste",
            }, seen);

            // An unknown criteria value throws ArgumentException; a second change or just-set
            // listener throws unless allowOverride is passed.
            Assert.Throws<ArgumentException>(() => v.SyncedChange(9, (SaveCriteria)99));
            Assert.Throws<InvalidOperationException>(() => v.SetChangeAction((now, was, type) => { }));
            Assert.Throws<Exception>(() => v.SetJustSetAction((now, type) => { }));
            v.SetChangeAction((now, was, type) => seen.Add("replaced"), allowOverride: true);
            v.Us = 9;
            // The replacement runs before the just-set listener, so it is second to last.
            Assert.Equal("replaced", seen[seen.Count - 2]);
        }

        [Fact]
        public void AGroupWithoutASyncroniserRunsItsOwnListenerForLocalAndFullChanges()
        {
            // With no synchroniser the group's own listener runs for a LocalOnly change and for
            // the nested Gain, but not for None; a second group listener throws.
            var set = new Settings(1);
            var calls = 0;
            set.SetChangeAction(() => calls++);

            set.Power.ControlSyncType(6f, ChangeResponseType.LocalOnly);
            Assert.Equal(1, calls);
            set.Power.ControlSyncType(7f, ChangeResponseType.None);
            Assert.Equal(1, calls);
            set.Sub.Gain.Us = 3.0;
            Assert.Equal(2, calls);
            Assert.Throws<Exception>(() => set.SetChangeAction(() => { }));
        }

        [Fact]
        public void NumericSettingsClampWrapAndRoundAsTheirKindSays()
        {
            var throttle = new VarFloatClamp(0f, -1f, 1f) { ErrorIfNoChangeCallback = false };
            throttle.Us = 2f;
            Assert.Equal(1f, throttle.Us);
            throttle.Increment(0.1f); // 1.1 > 1 + 0.05: wraps to Min
            Assert.Equal(-1f, throttle.Us);
            throttle.Us = 0.8f;
            // Lowering Max pulls the current 0.8 down to 0.5.
            throttle.Max = 0.5f;
            Assert.Equal(0.5f, throttle.Us);
            throttle.ClampMode = ClampMode.Loop;
            throttle.Us = 0.75f; // -1 + (0.75 - 0.5)
            Assert.Equal(-0.75f, throttle.Us);

            var heading = new VarFloatAngle(0f, VarFloatAngle.LimitType.Z0To360) { ErrorIfNoChangeCallback = false };
            // 725 − 2 × 360 = 5; below, −10 + 360 = 350, and in the −180..180 mode 190 − 360 =
            // −170.
            heading.Us = 725f;
            Assert.Equal(5f, heading.Us);
            heading.Us = -10f;
            Assert.Equal(350f, heading.Us);
            var bearing = new VarFloatAngle(0f, VarFloatAngle.LimitType.Z180To180) { ErrorIfNoChangeCallback = false };
            bearing.Us = 190f;
            Assert.Equal(-170f, bearing.Us);

            var gear = new VarIntClamp(2, 0, 3) { ErrorIfNoChangeCallback = false };
            gear.Us = 9;
            Assert.Equal(3, gear.Us);
            // One past Max 3 loops to Min 0.
            gear.IncrementAndLoop();
            Assert.Equal(0, gear.Us);

            var crew = new VarIntMaximum(0) { Multiple = 5, ErrorIfNoChangeCallback = false };
            crew.Us = 7; // round(7/5)*5
            Assert.Equal(5, crew.Us);
            crew.Us = 3; // only grows
            Assert.Equal(5, crew.Us);
            crew.Us = 13; // round(2.6)*5
            Assert.Equal(15, crew.Us);
        }

        [Fact]
        public void TextAnglesPairsAndIdsKeepTheirLimits()
        {
            var text = new VarString("", 3) { ErrorIfNoChangeCallback = false };
            text.Us = "h\u00e9llo"; // h = 1 byte, é = 2: "hé" is the longest that fits 3 bytes
            Assert.Equal("h\u00e9", text.Us);
            // Null is stored as an empty string.
            text.Us = null;
            Assert.Equal("", text.Us);
            var name = new VarStringName("Gun", 30) { ErrorIfNoChangeCallback = false };
            Assert.True(name.IsPidAllowed);
            // Putting NOPID into the name turns IsPidAllowed off.
            name.Us = "Gun NOPID";
            Assert.False(name.IsPidAllowed);

            var euler = new VarEulerAngles(Vector3.zero) { ErrorIfNoChangeCallback = false };
            // x is held to ±90 and y and z to ±180: 100 → 90, 200 → 180, −200 → −180.
            euler.Us = new Vector3(100f, 200f, -200f);
            Assert.Equal(new Vector3(90f, 180f, -180f), euler.Us);

            // The second argument keeps the pair at least 1 apart: raising Lower to 5 pushes Upper
            // to 6, and lowering Upper to 2 pulls Lower to 1.
            var band = new VarVector2Pair(new Vector2(0f, 5.5f), 1f) { ErrorIfNoChangeCallback = false };
            band.Lower = 5f;
            Assert.Equal(new Vector2(5f, 6f), band.Us);
            band.Upper = 2f;
            Assert.Equal(new Vector2(1f, 2f), band.Us);
            Assert.True(band.InBounds(1.5f));
            Assert.False(band.InBounds(2.5f));

            // LockedForThisSession drops the write, so the id stays −1, which reads as unset.
            var id = new VarId(-1) { LockedForThisSession = true, ErrorIfNoChangeCallback = false };
            Assert.True(id.IsUnset);
            id.Us = 4;
            Assert.Equal(-1, id.Us);
        }
    }

    /// <summary>Job 2: setting groups saved to and loaded from the keyed byte container.</summary>
    public class SettingGroupTests : SerialisationWorld
    {
        private static readonly Guid BarrelGuid = new Guid("0a1b2c3d-4e5f-6071-8293-a4b5c6d7e8f9");

        /// <summary>
        /// Writes the group under the given criteria and hands back a reader over the same bytes.
        /// </summary>
        private static SuperSaverBytesWithId Saved(PrototypeSystem set, SaveCriteria criteria)
        {
            var writer = new SuperSaverBytesWithId(true);
            set.Save(writer, criteria);
            return writer.ConvertToReader();
        }

        [Fact]
        public void ASetSavesItsChangedSettingsAndAFreshSetLoadsThem()
        {
            var a = new Settings(1);
            a.Power.Us = 7.5f;
            a.Name.Us = "Gun";
            a.On.Us = true;
            a.Scratch.Us = 9;
            a.NotCopied.Us = 4;
            a.Mode.Us = Mode.Track;
            a.Offset.Us = new Vector3(1f, -2.5f, 3f);
            a.Tint.Us = new Color(1f, 0f, 0.2f, 1f);
            a.Reach.Us = new Length(12.5);
            a.Ammo.Add(5);
            a.Ammo.Add(-6);
            a.Stock.Add(7, 3);
            a.Sub.Gain.Us = 0.25;
            a.Part.Us = new ComponentId(BarrelGuid, "Barrel");
            a.Transient.Us = 8;

            var b = new Settings(1);
            // Load returns true and sets Loaded when the group's header is found; Scratch
            // (DontSave) and Transient (ignored) stay 0.
            Assert.True(b.Load(Saved(a, SaveCriteria.SavingOfNonDefaultValues), SaveCriteria.SavingOfNonDefaultValues, null));

            Assert.True(b.Loaded);
            Assert.Equal(7.5f, b.Power.Us);
            Assert.Equal("Gun", b.Name.Us);
            Assert.True(b.On.Us);
            Assert.Equal(0, b.Scratch.Us);
            Assert.Equal(4, b.NotCopied.Us);
            Assert.Equal(Mode.Track, b.Mode.Us);
            Assert.Equal(new Vector3(1f, -2.5f, 3f), b.Offset.Us);
            // Stored as bytes: 0.2 * 255 = 51, and 51 / 255 = 0.2.
            Assert.Equal(0.2f, b.Tint.Us.b, 6);
            Assert.Equal(1f, b.Tint.Us.r);
            Assert.Equal(12.5, b.Reach.Us.Meters);
            Assert.Equal(new[] { 5, -6 }, b.Ammo.Us);
            Assert.Equal(3, b.Stock.Us[7]);
            Assert.Equal(0.25, b.Sub.Gain.Us);
            Assert.Equal(BarrelGuid, b.Part.Us.Guid);
            Assert.Equal("Barrel", b.Part.Us.Name);
            Assert.Equal(0, b.Transient.Us);
        }

        [Fact]
        public void ANonDefaultSaveSkipsDefaultsAndDontSaveAndTheLoadResetsFirst()
        {
            var a = new Settings(1);
            a.Name.Us = "Gun";
            a.Scratch.Us = 9;
            var reader = Saved(a, SaveCriteria.SavingOfNonDefaultValues);

            // FindHeader locates the group's id 1; ById returns the given fallback and reports
            // through its out flag whether the slot was written.
            Assert.True(reader.FindHeader(1, out _));
            reader.ById(0u, -1f, out bool powerWritten);
            reader.ById(3u, -1, out bool scratchWritten);
            Assert.False(powerWritten);
            Assert.False(scratchWritten);
            Assert.Equal("Gun", reader.ById(1u, "", out _));

            var b = new Settings(1);
            // These values are not in the record, yet the load returns them to their defaults, so
            // a load resets first.
            b.Power.Us = 9f;
            b.Scratch.Us = 4;
            b.Load(reader, SaveCriteria.SavingOfNonDefaultValues, null);
            Assert.Equal(5f, b.Power.Us);
            Assert.Equal(0, b.Scratch.Us);
            Assert.Equal("Gun", b.Name.Us);
        }

        [Fact]
        public void EmptyTextAndEmptyCollectionsLoadAsEmpty()
        {
            var a = new Settings(1);
            // The default name is "DEFAULT", so an empty name is non-default and is written.
            a.Name.Us = "";
            var b = new Settings(1);
            // The receiving group starts with entries, so a load that left old items behind would
            // fail the test.
            b.Ammo.Add(1);
            b.Ammo.Add(2);
            b.Stock.Add(7, 3);

            b.Load(Saved(a, SaveCriteria.SavingOfNonDefaultValues), SaveCriteria.SavingOfNonDefaultValues, null);

            Assert.Equal("", b.Name.Us);
            Assert.Empty(b.Ammo.Us);
            Assert.Empty(b.Stock.Us);
        }

        [Fact]
        public void ALoadedPartIdIsAChangeAndIsKeptByTheNextSave()
        {
            var a = new Settings(1);
            a.Part.Us = new ComponentId(BarrelGuid, "Barrel");
            var b = new Settings(1);
            var loads = new List<ChangeFunctionCallType>();
            // The listener must see exactly one call, of type Load.
            b.Part.SetChangeAction((now, was, type) => loads.Add(type));

            b.Load(Saved(a, SaveCriteria.SavingOfNonDefaultValues), SaveCriteria.SavingOfNonDefaultValues, null);
            Assert.Equal(ChangeFunctionCallType.Load, Assert.Single(loads));
            Assert.False(b.Part.RetainsDefaultValue());

            var c = new Settings(1);
            c.Load(Saved(b, SaveCriteria.SavingOfNonDefaultValues), SaveCriteria.SavingOfNonDefaultValues, null);
            Assert.Equal(BarrelGuid, c.Part.Us.Guid);
        }

        [Fact]
        public void ALoadedSliderValueIsClampedToTheSliderRange()
        {
            // Record built by hand: header 1, 50 in the Power slot, above its slider maximum, and
            // the raw enum value 2 in the Mode slot.
            var writer = new SuperSaverBytesWithId(true);
            writer.WriteHeader(1);
            writer.ById(0u, 50f, out _);
            writer.ById(6u, 2, out _);

            var b = new Settings(1);
            b.Load(writer.ConvertToReader(), SaveCriteria.SavingOfNonDefaultValues, null);

            Assert.Equal(10f, b.Power.Us);
            Assert.Equal(Mode.Track, b.Mode.Us);
        }

        [Fact]
        public void ASetIgnoresARecordUnderAnotherHeader()
        {
            var a = new Settings(1);
            a.Power.Us = 2f;
            var b = new Settings(2);
            b.Power.Us = 9f;

            // Record is under header 1 and the group is 2: Load returns false and leaves Power and
            // Loaded untouched.
            Assert.False(b.Load(Saved(a, SaveCriteria.SavingOfNonDefaultValues), SaveCriteria.SavingOfNonDefaultValues, null));
            Assert.Equal(9f, b.Power.Us);
            Assert.False(b.Loaded);
        }

        [Fact]
        public void SharedSlotsAndUntaggedSettingsAreRefused()
        {
            Assert.Contains("Index not unique for ", Assert.Throws<Exception>(() => new Clash(1)).Message);
            Assert.Contains("No 'Variable' attribute", Assert.Throws<Exception>(() => new Untagged(1)).Message);
        }

        [Fact]
        public void SavesFromTheVersionsInTheUpgradeRangeAreConverted()
        {
            // One reader is reused for every load below, holding 3 in Legacy's slot 0.
            var writer = new SuperSaverBytesWithId(true);
            writer.WriteHeader(1);
            writer.ById(0u, 3f, out _);
            var reader = writer.ConvertToReader();

            float LoadedFrom(Version version)
            {
                var set = new Legacy(1);
                set.Load(reader, SaveCriteria.SavingOfNonDefaultValues, version);
                return set.Range.Us;
            }

            Assert.Equal(6f, LoadedFrom(new Version(1, 0)));
            Assert.Equal(6f, LoadedFrom(new Version(2, 0)));
            Assert.Equal(3f, LoadedFrom(new Version(2, 0, 1)));
            Assert.Equal(3f, LoadedFrom(new Version(0, 9)));
            Assert.Equal(3f, LoadedFrom(null));
        }

        [Fact]
        public void AFullSaveWritesEverySettingAndLoadsBack()
        {
            var a = new Settings(1);
            a.Scratch.Us = 9;
            // A full Saving save writes Power at its default 5 and Scratch despite DontSave.
            var reader = Saved(a, SaveCriteria.Saving);

            Assert.True(reader.FindHeader(1, out _));
            Assert.Equal(5f, reader.ById(0u, -1f, out bool powerWritten));
            Assert.True(powerWritten);
            Assert.Equal(9, reader.ById(3u, -1, out _));

            var b = new Settings(1);
            // Loading the full record sets Power back to 5 over the local 8.
            b.Power.Us = 8f;
            b.Load(reader, SaveCriteria.Saving, null);
            Assert.Equal(5f, b.Power.Us);
            Assert.Equal(9, b.Scratch.Us);
        }

        [Fact]
        public void AMultiplayerSaveSendsOnlyChangedSyncedSettingsOnce()
        {
            var a = new Settings(1);
            var b = new Settings(1);
            a.On.Us = true;
            a.NotSynced.Us = 5;
            // A LocalOnly change is not sent, so the receiver's Power stays at its default 5.
            a.Power.ControlSyncType(6f, ChangeResponseType.LocalOnly);

            var writer = new SuperSaverBytesWithId(true);
            a.Save(writer, SaveCriteria.MultiplayerSyncOfChanges);
            Assert.True(writer.AnythingWritten);
            b.Load(writer.ConvertToReader(), SaveCriteria.MultiplayerSyncOfChanges, null);

            Assert.True(b.On.Us);
            Assert.Equal(0, b.NotSynced.Us);
            Assert.Equal(5f, b.Power.Us);
            // A synced load does not raise the receiver's change flag.
            Assert.False(b.On.GetAndResetChangeFlag());

            var again = new SuperSaverBytesWithId(true);
            // The first save cleared the sender's flags, so nothing is written a second time.
            a.Save(again, SaveCriteria.MultiplayerSyncOfChanges);
            Assert.False(again.AnythingWritten);
        }
    }
}
