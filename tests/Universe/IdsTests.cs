/*
 * Tests component linking, id equality, position-packed ids and Guid-keyed storage in the Id
 * library, each asserting outcomes the other parts depend on. The first test builds two linkers,
 * registers ids and references, and checks how each reference is resolved after linking. The
 * second pins down the equality and hashing rules for ids, references and id pairs. The last two
 * cover the arithmetic that packs positions into ids, the lookup rules of the dictionary that
 * files things by Guid, and tag building.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Id;
using SeltaVel.Core.Logger;
using Xunit;

namespace SeltaVel.Core.Tests.Universe
{
    public class IdsTests : UniverseWorld
    {
        [Fact]
        public void TheLinkerPointsSavedReferencesAtTheLiveComponentIds()
        {
            // Each Guid is fresh per run, so no id can collide with one left by another test.
            Guid engineGuid = Guid.NewGuid(), gunGuid = Guid.NewGuid(), lostGuid = Guid.NewGuid();
            var engine = new ComponentId(engineGuid, "engine");
            var gun = new ComponentId("gun", gunGuid);
            var linker = new ConfigurationManagerComponentLinker();
            var other = new ConfigurationManagerComponentLinker();
            linker.AddComponent(engine);
            // A second id with the engine's Guid is added too; the assertions below show
            // references still resolve to the first one registered.
            linker.AddComponent(new ComponentId(engineGuid, "second engine"));
            other.AddComponent(gun);

            var toEngine = new ReferenceToComponentId(engineGuid);
            var alsoToEngine = new ReferenceToComponentId(engineGuid);
            var toGun = new ReferenceToComponentId(gunGuid);
            var toNothing = new ReferenceToComponentId();
            var lost = new ReferenceToComponentId(lostGuid);
            foreach (var r in new[] { toEngine, alsoToEngine, toGun, toNothing, lost })
                linker.AddReferenceToComponent(r);

            // Only the reference that cannot be found is reported.
            AdvLogger.TestingModule.ThisErrorIsExpected("Could not retrieve", 1);
            // The gun is only in the other linker, so it is found through the linker passed in;
            // the default reference is skipped without a report, and only the lost Guid produces
            // the single expected error.
            linker.LinkAll(other);
            AdvLogger.TearDown();

            Assert.Same(engine, toEngine.Reference);
            Assert.Same(engine, alsoToEngine.Reference);
            // Both engine references are counted on the id they resolved to, giving 2.
            Assert.Equal(2, engine.NumberOfReferencesToThis);
            Assert.Same(gun, toGun.Reference);
            Assert.False(toNothing.IsValidReference);
            // An unresolved reference is not left null: it holds a placeholder id named "unnamed".
            Assert.Equal("unnamed", lost.Reference.Name);

            // Fresh Guids are carried by the linked references.
            var copying = new ConfigurationManagerComponentLinker();
            var pump = new ComponentId(Guid.NewGuid(), "pump");
            Guid pumpGuid = pump.Guid;
            var toPump = new ReferenceToComponentId(pumpGuid);
            copying.AddComponent(pump);
            copying.AddReferenceToComponent(toPump);
            // New Guids are issued and links are rebuilt, so the reference follows the pump's new
            // Guid and no longer matches the old one.
            copying.CreateNewGuidsAndLinkAll();
            Assert.NotEqual(pumpGuid, pump.Guid);
            Assert.Same(pump, toPump.Reference);
            Assert.False(toPump.Is(pumpGuid));
        }

        [Fact]
        public void IdsAreEqualByTheirNumberOrGuidAndInvalidReferencesAreAllAlike()
        {
            var guid = Guid.NewGuid();
            // Ids are equal by Guid alone, so an id with another name is still found in the set.
            var ids = new HashSet<ComponentId> { new ComponentId(guid, "a") };
            Assert.Contains(new ComponentId(guid, "b"), ids);

            var empty = new ReferenceToComponentId();
            var nullRef = new ReferenceToComponentId((ComponentId)null);
            // A default reference and one built from null compare equal and hash alike, and
            // neither matches the empty Guid.
            Assert.True(empty == nullRef);
            Assert.Equal(empty.GetHashCode(), nullRef.GetHashCode());
            Assert.False(empty.Is(Guid.Empty));

            var id = new ComponentId(guid, "a");
            var holder = new ReferenceToComponentId();
            holder.Toggle(id);
            Assert.True(holder.Is(id));
            // Toggle sets the reference when it is empty and clears it when it already holds an
            // equal id; this second id matches by Guid despite its name.
            holder.Toggle(new ComponentId(guid, "same guid"));
            Assert.False(holder.IsValidReference);

            var made = new ObjectId(true);
            Assert.True(made.AppearsValid);
            Assert.NotEqual(ObjectId.IdZero, made);
            // The == operator handles null on either side, and a copy compares equal to its
            // source.
            Assert.True(made == made.Copy());
            Assert.True((ObjectId)null == null);
            Assert.False(made == null);

            var ab = new PairOfObjectIds(new ObjectId(1), new ObjectId(2));
            var ba = new PairOfObjectIds(new ObjectId(2), new ObjectId(1));
            // Pairs are ordered, so (1, 2) and (2, 1) are unequal, yet their hash is symmetric and
            // the two share a hash code.
            Assert.NotEqual(ab, ba);
            Assert.Equal(ab.GetHashCode(), ba.GetHashCode());
            Assert.False(PairOfObjectIds.NoLinkage.ValidIds);
        }

        [Fact]
        public void PositionsPackIntoIdsDigitGroupByDigitGroup()
        {
            // The signed form packs one group of three decimal digits per coordinate: 1, 2, 3, 4
            // become 001, 002, 003, 004 read from the right.
            Assert.Equal(4003002001L, PositionToUniqueId.GenAnId(1, 2, 3, 4));
            Assert.Equal(1UL + 2000 * 2 + 2000UL * 2000 * 3 + 2000UL * 2000 * 2000 * 4, PositionToUniqueId.GenAnUnsignedId(1, 2, 3, 4));
            // Negatives wrap into the top of the range, so -1 and 1999 share an id.
            Assert.Equal(1999UL, PositionToUniqueId.GenAnUnsignedId(-1, 0, 0, 0));
            Assert.Equal(PositionToUniqueId.GenAnUnsignedId(1999, 0, 0, 0), PositionToUniqueId.GenAnUnsignedId(-1, 0, 0, 0));
        }

        [Fact]
        public void ThingsAreFiledByGuidAndTagsByTheirBase()
        {
            var guid = Guid.NewGuid();
            var things = new ThingDictionary<string>();
            things.Set(new ComponentId(guid, "a"), "first");
            // A second Set under the same Guid replaces what Get returns, yet both values and both
            // ids stay in the lists.
            things.Set(new ComponentId(guid, "b"), "second");

            Assert.True(things.Has(new ComponentId(guid, "c")));
            Assert.Equal("second", things.Get(new ComponentId(guid, "d")));
            Assert.Null(things.Get(new ComponentId(Guid.NewGuid(), "e")));
            // Setting again appends again.
            Assert.Equal(new[] { "first", "second" }, things.AllThings);
            Assert.Equal(2, things.AllIds.Count);

            // The tag is the base name and the suffix joined by an underscore.
            Assert.Equal("ship_3", new TagGenerator("ship").GetTag("3"));
        }
    }
}
