/*
 * Shared fixtures for the serialisation tests: an enum, a nested group, a setting group with one
 * setting of each kind, a child craft group, a hangar that builds crafts from a type id, and a
 * block holding two groups. SerialisationWorld is the base of the test classes. Its constructor
 * and Dispose both call Reset, which disconnects the network state, turns readable JSON off and
 * empties two private static dictionaries by reflection. No copied data or network mode left by
 * one test reaches the next.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using SeltaVel.Core.Id;
using SeltaVel.Core.JsonPlus;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Units;
using SeltaVel.Core.Widgets;
using UnityEngine;

namespace SeltaVel.Core.Tests.Serialisation
{
    /// <summary>
    /// Member order fixes the stored numbers: a load test writes the raw value 2 into slot 6 and
    /// expects Track, so reordering these breaks it.
    /// </summary>
    public enum Mode
    {
        Off,
        Scan,
        Track
    }

    /// <summary>A nested group: its slot 2 becomes 102 inside Settings.</summary>
    public class Inner
    {
        /// <summary>
        /// A change to this setting also runs the owning group's listener: VarTests sets it and
        /// sees the group's call count rise.
        /// </summary>
        [Variable(2, "Gain", "")]
        public Var<double> Gain { get; } = new Var<double>(1.0);
    }

    /// <summary>A setting group as a block holds one: one setting of each kind the savers know.</summary>
    [Serializable]
    public class Settings : PrototypeSystem
    {
        /// <summary>
        /// Slider from 0 to 10 in steps of 0.5 with default 5; a loaded 50 comes back as 10, so
        /// loads pass through the slider range.
        /// </summary>
        [Slider(0, "Power", "", 0, 10, 0.5f)]
        public Var<float> Power { get; } = new Var<float>(5f);

        [Variable(1, "Name", "")]
        public VarString Name { get; } = new VarString("DEFAULT", 30);

        [Variable(2, "On", "")]
        public VarBool On { get; } = new VarBool(false);

        /// <summary>
        /// A non-default save leaves this slot out and a load puts it back to 0, but a full Saving
        /// save still writes it (the full-save test reads back 9).
        /// </summary>
        [Variable(3, "Scratch", "")]
        [VariableModifier(SaveModifier.DontSave, true, true)]
        public Var<int> Scratch { get; } = new Var<int>(0);

        /// <summary>
        /// Still round-trips through a non-default save: the first load test reads back 4.
        /// </summary>
        [Variable(4, "Local", "")]
        [VariableModifier(SaveModifier.SaveNonDefault, false, true)]
        public Var<int> NotCopied { get; } = new Var<int>(0);

        /// <summary>
        /// Left out of a multiplayer sync: after the sync test's load the receiving group still
        /// holds 0 although the sender set 5.
        /// </summary>
        [Variable(5, "Private", "")]
        [VariableModifier(SaveModifier.SaveNonDefault, true, false)]
        public Var<int> NotSynced { get; } = new Var<int>(0);

        [Variable(6, "Mode", "")]
        public Var<Mode> Mode { get; } = new Var<Mode>(Serialisation.Mode.Off);

        [Variable(7, "Offset", "")]
        public Var<Vector3> Offset { get; } = new Var<Vector3>(Vector3.zero);

        [Variable(8, "Tint", "")]
        public Var<Color> Tint { get; } = new Var<Color>(Color.white);

        [Variable(9, "Reach", "")]
        public Var<Length> Reach { get; } = new Var<Length>(new Length(2.0));

        [Variable(10, "Ammo", "")]
        public IntList Ammo { get; } = new IntList();

        /// <summary>
        /// Starts as an empty ComponentId; a loaded id counts as a change, so RetainsDefaultValue
        /// turns false and the next non-default save writes it again.
        /// </summary>
        [Variable(12, "Part", "")]
        public Var<ComponentId> Part { get; } = new Var<ComponentId>(new ComponentId());

        [Variable(13, "Stock", "")]
        public IntIntDictionary Stock { get; } = new IntIntDictionary();

        /// <summary>
        /// Adds 100 to each slot of Inner, so its slot 2 cannot clash with On in slot 2 here.
        /// </summary>
        [SubPack(100)]
        public Inner Sub { get; } = new Inner();

        /// <summary>
        /// Needed on any public setting without a Variable tag: Untagged shows that leaving both
        /// off makes the constructor throw.
        /// </summary>
        [IgnoreVariable]
        public Var<int> Transient { get; } = new Var<int>(0);

        /// <summary>
        /// The unique id is the header the group is saved under; a group with id 2 ignores a record
        /// written under id 1.
        /// </summary>
        public Settings(uint uniqueId) : base(uniqueId)
        {
        }

        protected Settings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>A child set of a Hangar.</summary>
    public class Craft : PrototypeSystem
    {
        [Variable(0, "Level", "")]
        public Var<int> Level { get; } = new Var<int>(1);

        public Craft(uint uniqueId) : base(uniqueId)
        {
        }
    }

    /// <summary>
    /// MakeSystem builds a Craft only for CraftType, and every craft reports CraftType as its id,
    /// so all children round-trip under one type id.
    /// </summary>
    public class Hangar : PackageManager<Craft>
    {
        public static readonly Guid CraftType = new Guid("6f1c3a52-0d7e-4b8a-9a44-1c2d3e4f5a6b");
        /// <summary>
        /// Each craft the multiplayer sync is about to remove is recorded here instead of being
        /// dropped, so tests can inspect it.
        /// </summary>
        public readonly List<Craft> RemovedBySync = new List<Craft>();

        public Hangar(uint uniqueId) : base(uniqueId)
        {
        }

        /// <summary>
        /// Any other id gives null; the new craft's unique id is always 0.
        /// </summary>
        protected override Craft MakeSystem(Guid id) => id == CraftType ? new Craft(0) : null;

        protected override Guid GetIdOfSystem(Craft system) => CraftType;

        public override void OnPackageToBeRemovedByMultiplayerSynch(Craft system) => RemovedBySync.Add(system);
    }

    /// <summary>A block holding two setting groups, as RootCopyPaster and Help walk them.</summary>
    public class Turret
    {
        /// <summary>
        /// Ids 1 and 2 keep the two groups under different headers in one save.
        /// </summary>
        public Settings Main { get; } = new Settings(1);
        public Craft Aux { get; } = new Craft(2);
    }

    /// <summary>
    /// Static buffers and clipboards the serialisers keep between calls, put back to the state of a
    /// fresh game for each test.
    /// </summary>
    public abstract class SerialisationWorld : IDisposable
    {
        protected SerialisationWorld()
        {
            Reset();
        }

        public virtual void Dispose()
        {
            Reset();
        }

        /// <summary>
        /// Runs before and after each test, because these statics outlive a test instance.
        /// </summary>
        private static void Reset()
        {
            Net.Update(NetworkType.Disconnected, default(NetworkPlayer));
            Helper.ReadableJson = false;
            // Empties the copy-paste classes' private static dictionaries, so clipboard contents
            // never cross tests.
            ClearStatic(typeof(CopyPaster), "D");
            ClearStatic(typeof(RootCopyPaster), "copiedBytesByType");
        }

        private static void ClearStatic(Type type, string field)
        {
            // GetField returns null for a wrong name, and the cast fails for a non-dictionary, so
            // either throws here rather than leaving stale data.
            var dictionary = (System.Collections.IDictionary)type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            dictionary.Clear();
        }
    }
}
