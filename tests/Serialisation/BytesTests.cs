/*
 * Round-trip tests for four serialisation layers. The first is the keyed byte container
 * SuperSaverBytesWithId with its ByteConversion helpers. The second is the versioned byte blob
 * built on DataIntVersion. The third is the double-array streams: ToDisk and FromDisk, SuperSaver,
 * the extra-info packages and EncoderDecoder. The last is BinaryFormatHelper. Each test writes
 * through one object, reads through a fresh reader or a converted copy, and asserts both the
 * values and the exact sizes, cursors and element counts, so any change to a layout shows up as a
 * count mismatch. TurretData and Snapshot are fixtures: TurretData registers one creator per
 * layout version, and Snapshot bundles Unity value types with a Settings group for the binary
 * round trip.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.BinaryFormatting;
using SeltaVel.Core.Serialisation.Bytes;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Serialisation
{
    /// <summary>
    /// A turret's versioned blob. Version 1 kept the elevation in whole degrees and had neither
    /// the switch nor the scale; version 2 keeps half degrees.
    /// </summary>
    public class TurretData : DataIntVersion
    {
        /// <summary>
        /// These props are replaced by whichever version creator runs last, so after a load they
        /// belong to the newest layout.
        /// </summary>
        public IProp<float> Elevation;
        public IProp<string> Label;
        public IProp<bool> Enabled;
        public IProp<float> Scale;
        /// <summary>
        /// Each creator sets this to the Loading flag it saw, and the next creator reads it. Only
        /// when the creator before it ran during a load does a creator hand over the existing
        /// props. That hand-over is what carries version-1 values into the version-2 layout in the
        /// migration test.
        /// </summary>
        private bool _afterLoad;

        /// <summary>
        /// Creators are keyed by version number. The tests show that version 3, which has no
        /// creator, loads with the version-2 layout, and that version 0 falls back to the defaults.
        /// </summary>
        public TurretData()
        {
            Creators[1] = Version1;
            Creators[2] = Version2;
        }

        private void Version1()
        {
            var previous = _afterLoad;
            _afterLoad = Loading;
            // Runs from 0 to 90 in steps of 1 with a default of 45, so the stored byte is the
            // whole degree: the migration test writes 30 and reads back 30f.
            Elevation = new PropFloat(this, 0f, 90f, 1f, 45f, previous ? Elevation : null);
            Label = new PropString(this, "T1", previous ? Label : null);
        }

        private void Version2()
        {
            var previous = _afterLoad;
            _afterLoad = Loading;
            // With a half-degree step, 0 to 90 is 180 steps and still fits one byte; 30.5 is
            // stored as 61 and read back exactly.
            Elevation = new PropFloat(this, 0f, 90f, 0.5f, 45f, previous ? Elevation : null);
            Label = new PropString(this, "T1", previous ? Label : null);
            // The switch and the scale exist only in version 2, so a blob loaded from version 1
            // gets their defaults, true and 1f.
            Enabled = new PropBool(this, true, previous ? Enabled : null);
            Scale = new PropFloatConstant(this, 1f, previous ? Scale : null);
        }
    }

    /// <summary>
    /// Fixture for the compressed binary round trip: Unity structs, a string and a Settings group
    /// in one object.
    /// </summary>
    [Serializable]
    public class Snapshot
    {
        public Vector3 Aim;
        public Color Tint;
        public Quaternion Turn;
        public Vector4 Pad;
        public string Label;
        public Settings Set;
    }

    /// <summary>Job 3: the keyed binary container and ByteConversion.</summary>
    public class KeyedContainerTests : SerialisationWorld
    {
        /// <summary>
        /// Used both as a plain 16-byte Guid record and as the guid half of a ComponentId.
        /// </summary>
        private static readonly Guid Part = new Guid("00112233-4455-6677-8899-aabbccddeeff");

        [Fact]
        public void EveryKindOfValueComesBackFromItsSlotAfterAPacketRoundTrip()
        {
            // The flag picks the mode: true writes and false reads. A reader is filled either by
            // Deserialise or by ConvertToReader on a writer.
            var w = new SuperSaverBytesWithId(true);
            // Records written after this call belong to header 7 until another header is opened.
            w.WriteHeader(7);
            w.ById(0u, 42, out _);
            w.ById(1u, 2.5f, out _);
            w.ById(2u, Math.PI, out _);
            w.ById(3u, true, out _);
            w.ById(4u, Part, out _);
            w.ById(5u, "Gr\u00fc\u00dfe", out _);
            w.ById(6u, new Vector3(1f, 2f, 3f), out _);
            w.ById(7u, new Color32(10, 20, 30, 40), out _);
            w.ById(8u, -5000000000L, out _);
            w.ById(9u, 4000000000u, out _);
            w.ById(10u, new Vector2(-1f, 0.5f), out _);
            w.ById(11u, new Vector3i(-1, 0, 7), out _);
            w.ById(12u, new Vector4i(1, 2, 3, 4), out _);
            // Each record is slot (2) + length (1) + payload: 7+7+11+4+19+10+15+7+11+7+11+15+19 = 143.
            var packet = new byte[400];
            uint cursor = 0;
            // Writes packet id 300 in 2 bytes. Besides the 150 bytes of header entry and records,
            // the framing adds 8 bytes, which gives the cursor of 158.
            w.Serialise(packet, ref cursor, 300, 2);
            Assert.Equal(2u + 2 + 2 + 2 + 7 + 143, cursor);

            var r = new SuperSaverBytesWithId(false);
            uint readCursor = 0;
            // Deserialise returns the packet id and must leave the read cursor exactly where the
            // write cursor stopped.
            Assert.Equal(300UL, r.Deserialise(packet, ref readCursor, 2));
            Assert.Equal(cursor, readCursor);
            // SizeInBytes covers the header entry (7) plus its records (143) but not the packet
            // framing.
            Assert.Equal(7u + 143u, r.SizeInBytes);
            Assert.Equal(7u, r.GetFirstHeaderId());
            // FindHeader selects header 7 and reports the 143 bytes of records under it; the ById
            // reads that follow look inside the selected header.
            Assert.True(r.FindHeader(7, out uint length));
            Assert.Equal(143u, length);

            // In reader mode the second argument is the fallback, its type picks how the slot is
            // decoded, and found reports whether the slot was present.
            Assert.Equal(42, r.ById(0u, 0, out bool found));
            Assert.True(found);
            Assert.Equal(2.5f, r.ById(1u, 0f, out _));
            Assert.Equal(Math.PI, r.ById(2u, 0.0, out _));
            Assert.True(r.ById(3u, false, out _));
            Assert.Equal(Part, r.ById(4u, Guid.Empty, out _));
            Assert.Equal("Gr\u00fc\u00dfe", r.ById(5u, "", out _));
            Assert.Equal(new Vector3(1f, 2f, 3f), r.ById(6u, Vector3.zero, out _));
            // Color32 is compared channel by channel as raw bytes.
            Color32 c = r.ById(7u, new Color32(), out _);
            Assert.Equal(new byte[] { 10, 20, 30, 40 }, new[] { c.r, c.g, c.b, c.a });
            // These values lie outside int range, so they show that long and uint records keep
            // their full width.
            Assert.Equal(-5000000000L, r.ById(8u, 0L, out _));
            Assert.Equal(4000000000u, r.ById(9u, 0u, out _));
            Assert.Equal(new Vector2(-1f, 0.5f), r.ById(10u, Vector2.zero, out _));
            Assert.Equal(new Vector3i(-1, 0, 7), r.ById(11u, new Vector3i(), out _));
            Assert.Equal(new Vector4i(1, 2, 3, 4), r.ById(12u, new Vector4i(), out _));
        }

        [Fact]
        public void EachHeaderHoldsItsOwnRecordsAndAMissingOrOtherSizedSlotGivesTheFallback()
        {
            var w = new SuperSaverBytesWithId(true);
            w.WriteHeader(1);
            w.ById(0u, 11, out _);
            w.WriteHeader(2);
            w.ById(0u, 22, out _);
            w.ById(1u, "x", out _);
            // Reopening a header id that is already written throws a plain Exception.
            Assert.Throws<Exception>(() => w.WriteHeader(1));
            var r = w.ConvertToReader();

            Assert.True(r.FindHeader(2, out _));
            // Selecting header 2 and then header 1 gives different values for slot 0, which shows
            // that lookups follow the last FindHeader.
            Assert.Equal(22, r.ById(0u, 0, out _));
            Assert.True(r.FindHeader(1, out _));
            Assert.Equal(11, r.ById(0u, 0, out _));
            // Slot 1 was written only under header 2, so it is missing under header 1.
            Assert.Equal("fallback", r.ById(1u, "fallback", out bool found));
            Assert.False(found);
            // Slot 0 exists under header 1 but holds a 4-byte int; asking for an 8-byte double is
            // rejected and gives the fallback.
            Assert.Equal(-1.0, r.ById(0u, -1.0, out found));
            Assert.False(found);
            Assert.False(r.FindHeader(3, out _));
        }

        [Fact]
        public void TextLongerThanOneRecordIsSplitInto255BytePieces()
        {
            var text = new string('a', 600);
            var w = new SuperSaverBytesWithId(true);
            w.ById(3u, text, out _);
            var r = w.ConvertToReader();

            // The 600 bytes go into three records of 255, 255 and 90 bytes, each with 3 bytes of
            // slot and length: 600 + 9.
            Assert.Equal(600u + 3 * 3, r.SizeInBytes);
            // The reader joins the consecutive pieces stored under the same slot back into one
            // string.
            Assert.Equal(text, r.ById(3u, "", out bool found));
            Assert.True(found);

            // A part's name keeps what one record holds (255 - 16 guid bytes); the next record stays in place.
            w = new SuperSaverBytesWithId(true);
            // A ComponentId record holds 16 guid bytes plus the name, so the name is cut to 239
            // bytes to stay within one 255-byte record.
            w.ById(0u, new ComponentId(Part, text), out _);
            w.ById(1u, 42, out _);
            r = w.ConvertToReader();
            Assert.Equal(text.Substring(0, 239), r.ById(0u, new ComponentId(), out _).Name);
            // Slot 1 is still found after the truncated record, so the cut does not shift the
            // records that follow.
            Assert.Equal(42, r.ById(1u, 0, out found));
            Assert.True(found);
        }

        [Fact]
        public void TextOfExactlyOneRecordStopsBeforeTheNextHeadersRecord()
        {
            // At 255 bytes the text fills one record exactly. The reader must not take the next
            // record, slot 0 under header 2, as a continuation of the text.
            var text = new string('a', 255);
            var w = new SuperSaverBytesWithId(true);
            w.WriteHeader(1);
            w.ById(0u, text, out _);
            w.WriteHeader(2);
            w.ById(0u, "abc", out _);
            var r = w.ConvertToReader();

            Assert.True(r.FindHeader(1, out _));
            Assert.Equal(text, r.ById(0u, "", out _));
            Assert.True(r.FindHeader(2, out _));
            Assert.Equal("abc", r.ById(0u, "", out _));
        }

        [Fact]
        public void APacketIdMustFitItsBytesAndAShortPacketIsRefused()
        {
            var w = new SuperSaverBytesWithId(true);
            w.ById(0u, 1, out _);
            var packet = new byte[64];
            uint cursor = 0;
            // 70000 is above 65535 and needs 3 bytes, so a 2-byte id width is refused with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => w.Serialise(packet, ref cursor, 70000, 2));

            cursor = 0;
            // 16777216 is 2^24, the smallest value that needs all 4 bytes.
            w.Serialise(packet, ref cursor, 16777216, 4);
            var r = new SuperSaverBytesWithId(false);
            uint readCursor = 0;
            Assert.Equal(16777216UL, r.Deserialise(packet, ref readCursor, 4));

            // Dropping the last byte must make Deserialise refuse the packet instead of returning
            // a partial read.
            var truncated = new byte[cursor - 1];
            Array.Copy(packet, truncated, truncated.Length);
            readCursor = 0;
            Assert.Throws<ArgumentException>(() => new SuperSaverBytesWithId(false).Deserialise(truncated, ref readCursor, 4));
        }

        [Fact]
        public void ByteConversionCountsAndOrdersBytes()
        {
            // ElementsNeeded counts the bytes needed to hold a value. Each power of 256 adds one:
            // 255 takes 1 byte, 256 takes 2, 2^32 - 1 takes 4 and 2^32 takes 5.
            Assert.Equal(1, ByteConversion.ElementsNeeded(255));
            Assert.Equal(2, ByteConversion.ElementsNeeded(256));
            Assert.Equal(3, ByteConversion.ElementsNeeded(65536));
            Assert.Equal(4, ByteConversion.ElementsNeeded(16777216));
            Assert.Equal(4, ByteConversion.ElementsNeeded(4294967295));
            Assert.Equal(5, ByteConversion.ElementsNeeded(4294967296));
            Assert.Equal(6, ByteConversion.ElementsNeeded(1UL << 40));
            Assert.Equal(7, ByteConversion.ElementsNeeded(1UL << 48));
            Assert.Equal(8, ByteConversion.ElementsNeeded(1UL << 56));

            var bytes = new byte[8];
            // Bytes are written lowest first, so 0x0102030405060708 is stored as 8, 7, …, 1.
            ByteConversion.ConvertInAnUnsignedInt(bytes, 0, 8, 0x0102030405060708UL);
            Assert.Equal(new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 }, bytes);
            Assert.Equal(0x0102030405060708UL, ByteConversion.ConvertOutAnUnsignedInt(bytes, 0, 8));
            // Reading only the first 4 bytes yields the low 32 bits.
            Assert.Equal(0x05060708UL, ByteConversion.ConvertOutAnUnsignedInt(bytes, 0, 4));

            // The legacy layout stores the high 16-bit half first, each half low byte first:
            // 0x0A0B0C0D becomes 0B 0A 0D 0C.
            ByteConversion.ConvertInLegacyElements(bytes, 0, 0x0A0B0C0D);
            Assert.Equal(new byte[] { 0x0B, 0x0A, 0x0D, 0x0C }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });
            Assert.Equal(0x0A0B0C0Du, ByteConversion.ConvertOutLegacyElements(bytes, 0));
        }
    }

    /// <summary>Job 7: the byte-packed versioned blob.</summary>
    public class VersionedBlobTests : SerialisationWorld
    {
        [Fact]
        public void ABlobSavedAtTheLatestVersionLoadsBack()
        {
            var d = new TurretData();
            // Initialise builds the latest layout filled with defaults.
            d.Initialise();
            Assert.Equal(45f, d.Elevation.Get());
            Assert.Equal("T1", d.Label.Get());
            // Elevation 1 byte (180 steps), label 1 + 9, switch 1, scale 4.
            Assert.Equal(16, d.array.Length);

            d.Elevation.Set(30.5f);
            d.Label.Set("Gun");
            d.Enabled.Set(false);
            d.Scale.Set(2.25f);
            var e = new TurretData();
            // The clone keeps the loaded blob from sharing an array with d.
            e.TryLoad((byte[])d.array.Clone(), 2);

            Assert.Equal(30.5f, e.Elevation.Get());
            Assert.Equal("Gun", e.Label.Get());
            Assert.False(e.Enabled.Get());
            Assert.Equal(2.25f, e.Scale.Get());
        }

        [Fact]
        public void AnOlderBlobIsMigratedToTheLatestLayout()
        {
            // Version 1: elevation 30 in whole degrees, then the label "Gun" in a 10-byte slot.
            var v1 = new byte[11];
            // The version-1 layout is byte 0 for elevation, byte 1 for the label length, then the
            // label bytes, with the rest of the 10-byte slot left zero.
            v1[0] = 30;
            v1[1] = 3;
            v1[2] = (byte)'G';
            v1[3] = (byte)'u';
            v1[4] = (byte)'n';

            var e = new TurretData();
            // Loading version 1 ends in the version-2 layout. The elevation is stored again in
            // half degrees (30 becomes byte 60), the new switch and scale take their defaults, and
            // the array grows to 16 bytes.
            e.TryLoad(v1, 1);

            Assert.Equal(30f, e.Elevation.Get());
            Assert.Equal(60, (int)e.array[0]);
            Assert.Equal("Gun", e.Label.Get());
            Assert.True(e.Enabled.Get());
            Assert.Equal(1f, e.Scale.Get());
            Assert.Equal(16, e.array.Length);
        }

        [Fact]
        public void UnknownVersionsUseTheNearestOlderLayoutOrTheDefaults()
        {
            var d = new TurretData();
            d.Initialise();
            // 95 is above the maximum and is clamped to 90.
            d.Elevation.Set(95f);
            Assert.Equal(90f, d.Elevation.Get());
            d.Elevation.Set(10f);
            d.Enabled.Set(false);

            var newer = new TurretData();
            // Version 3 has no creator, so the blob is read with the version-2 layout and keeps
            // 10° and false.
            newer.TryLoad((byte[])d.array.Clone(), 3);
            Assert.Equal(10f, newer.Elevation.Get());
            Assert.False(newer.Enabled.Get());

            var older = new TurretData();
            // Version 0 is older than any creator, so nothing is read and the defaults 45 and true
            // come back.
            older.TryLoad((byte[])d.array.Clone(), 0);
            Assert.Equal(45f, older.Elevation.Get());
            Assert.True(older.Enabled.Get());
        }

        [Fact]
        public void ALongerLabelGrowsItsSlotAndMovesTheLaterValues()
        {
            var d = new TurretData();
            d.Initialise();
            d.Enabled.Set(false);
            d.Label.Set("Long turret name"); // 16 bytes: the slot grows from 10 to 20

            // 1 elevation byte + 20 label bytes + 1 switch + 4 scale = 26, and the switch now
            // starts at element 21.
            Assert.Equal(26, d.array.Length);
            Assert.Equal(21u, d.Enabled.StartElement);
            Assert.False(d.Enabled.Get());
            // The scale moved along with the switch and still reads its default.
            Assert.Equal(1f, d.Scale.Get());

            var e = new TurretData();
            e.TryLoad((byte[])d.array.Clone(), 2);
            Assert.Equal("Long turret name", e.Label.Get());
            Assert.False(e.Enabled.Get());

            // 250 bytes is more than a rounded slot can hold in its byte count, so it is cut to 246.
            d.Label.Set(new string('a', 250));
            var f = new TurretData();
            f.TryLoad((byte[])d.array.Clone(), 2);
            // The later switch and scale are still read correctly after the cut label, so the
            // layout stays consistent.
            Assert.Equal(new string('a', 246), f.Label.Get());
            Assert.False(f.Enabled.Get());
            Assert.Equal(1f, f.Scale.Get());
        }
    }

    /// <summary>Job 8: the double-array record streams and EncoderDecoder.</summary>
    public class DoubleStreamTests : SerialisationWorld
    {
        private static readonly Guid Part = new Guid("00112233-4455-6677-8899-aabbccddeeff");

        [Fact]
        public void RecordsWrittenToTheArrayAreReadBackByIdAndSection()
        {
            // The parameterless ToDisk writes into this static array, so the array is assigned
            // first.
            ToDisk.Array = new double[500];
            var td = new ToDisk();
            td.WriteNextFloat(1.5f);
            td.WriteNextInt(7);
            td.WriteNextString("ab");
            td.WriteNextBool(true);
            td.AddDelimiterOpen(DelimiterType.Turret);
            td.WriteNextDouble(0, 0.125);
            td.WriteNextGuid(1, Part);
            td.AddDelimiterClose(DelimiterType.Turret);
            // The expected 24 is summed write by write in the order of the calls above.
            Assert.Equal(3 + 3 + 4 + 3 + 1 + 3 + 6 + 1, (int)td.ElementsUsed);

            var fd = new FromDisk(ToDisk.Array, td.ElementsUsed, 0);
            Assert.Equal(1.5f, fd.GetNextFloat());
            // Writes without an id were given ids 0 to 3 in order, which is why the float, int,
            // string and bool are read with ids 0 to 3.
            Assert.Equal(7, fd.GetNextInt(1));
            Assert.Equal("ab", fd.GetNextString(2));
            Assert.True(fd.GetNextBool(3));
            // No record has id 9, so the given fallback −4 is returned.
            Assert.Equal(-4, fd.GetNextInt(9, -4));

            // After spooling to the Turret marker, ids count inside that section, so 0 and 1 find
            // the double and the guid.
            Assert.True(fd.FindDelimiterAndSpoolToIt(DelimiterType.Turret));
            Assert.Equal(0.125, fd.GetNextDouble(0));
            Assert.Equal(Part, fd.GetNextGuid(1));
            Assert.Equal(5, fd.GetNextInt(2, 5));
            Assert.Equal(2, fd.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Turret));
            // No Pid marker was ever written.
            Assert.False(fd.FindDelimiterAndSpoolToIt(DelimiterType.Pid));

            // A character outside the basic plane takes one element, as the reader reads it.
            var text = new ToDisk(new double[500], new Incrementor());
            text.WriteNextString(0, "a\U0001F600b");
            Assert.Equal("a\U0001F600b", new FromDisk(ToDisk.Array, text.ElementsUsed, 0).GetNextString(0));
        }

        [Fact]
        public void AWriteThatDoesNotFitIsDroppedAndABlockIsPickedByItsId()
        {
            var full = new ToDisk(new double[5], new Incrementor());
            // The first int takes 3 of the 5 elements. The second would need 3 more and only 2
            // remain, so it is dropped and the count stays at 3.
            full.WriteNextInt(1, 2);
            full.WriteNextInt(2, 3);
            Assert.Equal(3, (int)full.ElementsUsed);

            // Each block is laid out as its id, its element count and then those elements: block 5
            // holds 42 under id 10, and block 6 holds 99 under id 11.
            var data = new double[] { 5, 3, 10, 1, 42, 6, 3, 11, 1, 99 };
            var block = FromDisk.GetForBlockIndex(data, 6, false);
            Assert.Equal(3, block.ElementsUsed);
            Assert.Equal(99, block.GetNextInt(11));
            Assert.Equal(-1, block.GetNextInt(10, -1));
            // A block id that is not present gives a reader with no elements.
            Assert.Equal(0, FromDisk.GetForBlockIndex(data, 7, false).ElementsUsed);
        }

        [Fact]
        public void TheHeaderedDoubleSaverKeepsValuesAndTextInPlace()
        {
            var w = new SuperSaver(true);
            // SaveLoadNext writes in writer mode and, in reader mode, returns the stored value in
            // the same order, so the calls on both sides must match.
            w.SaveLoadNext(0.1);
            w.SaveLoadNext(3);
            w.HandleImportant(5, 2.5);
            w.HandleString(6, "wxyz");
            var list = new List<double>();
            w.Serialise(list, 9);
            Assert.Equal(3 + 4 + 7, list.Count);

            var r = new SuperSaver(false);
            // Reading starts at index 0 of the array.
            r.Deserialise(list.ToArray(), 0);
            Assert.Equal(0.1, r.SaveLoadNext(0.0));
            Assert.Equal(3, r.SaveLoadNext(0));
            Assert.Equal(2.5, r.HandleImportant(5, -1.0));
            Assert.Equal("wxyz", r.HandleString(6, ""));
            // Header 8 was never written, so the fallback comes back.
            Assert.Equal(-1.0, r.HandleImportant(8, -1.0));
            // Each saver has its own buffers, so a later writer leaves a reader's data alone.
            SuperSaver converted = w.ConvertToReader();
            new SuperSaver(true).SaveLoadNext(7.0);
            Assert.Equal(0.1, converted.SaveLoadNext(0.0));
            // Headers past the hundredth are found too.
            var many = new SuperSaver(true);
            for (int id = 1; id <= 150; id++)
                many.HandleImportant(id, id * 10.0);
            Assert.Equal(1200.0, many.ConvertToReader().HandleImportant(120, -1.0));

            // Text is kept a UTF-16 unit a value, so a pair outside the basic plane reads back too.
            var pair = new SuperSaver(true);
            pair.HandleString(1, "a\U0001F600");
            list = new List<double>();
            pair.Serialise(list, 0);
            r = new SuperSaver(false);
            r.Deserialise(list.ToArray(), 0);
            Assert.Equal("a\U0001F600", r.HandleString(1, ""));
        }

        [Fact]
        public void AReaderSeesOnlyTheHeadersOfItsOwnPacket()
        {
            // The first saver's packet goes into a discarded list; the reader must find only what
            // the second packet holds.
            var first = new SuperSaver(true);
            first.HandleString(1, "abc");
            first.HandleString(2, "de");
            first.HandleString(3, "f");
            first.Serialise(new List<double>(), 0);
            var second = new SuperSaver(true);
            second.HandleString(1, "wxyz");
            var list = new List<double>();
            second.Serialise(list, 0);

            var r = new SuperSaver(false);
            r.Deserialise(list.ToArray(), 0);
            Assert.Equal("wxyz", r.HandleString(1, ""));
            // Header 2 existed only in the first packet, so the reader gives the fallback.
            Assert.Equal("none", r.HandleString(2, "none"));
        }

        [Fact]
        public void TheExtraInfoPackagesReadPlainValuesSkipMarkersAndHandOnToTheIdReader()
        {
            // The write package writes into a static DataArray; Clear resets it before writing.
            var w = new ExtraInfoArrayWritePackage();
            w.Clear();
            w.WriteNextFloat(2.5f);
            w.WriteNextInt(4);
            w.WriteNextString("hi");
            // Upgrade switches to an id-keyed write for this record, and the reader uses the same
            // id through its own Upgrade.
            w.Upgrade().WriteNextDouble(5, 9.0);
            w.AddDelimiterOpen(DelimiterType.Turret);
            w.WriteNextBool(true);
            w.AddDelimiterClose(DelimiterType.Turret);
            w.WriteNextInt(8);
            Assert.Equal(12, (int)w.ElementsUsed);

            // The write and read packages use separate static arrays, so the test copies the used
            // elements across.
            Array.Copy(ExtraInfoArrayWritePackage.DataArray, ExtraInfoArrayReadPackage.DataArray, 12);
            var r = new ExtraInfoArrayReadPackage(12);
            Assert.Equal(2.5f, r.GetNextFloat());
            Assert.Equal(4, r.GetNextInt());
            Assert.Equal("hi", r.GetNextString());
            Assert.Equal(9.0, r.Upgrade().GetNextDouble(5));

            Assert.True(r.FindDelimiterAndSpoolToIt(DelimiterType.Turret));
            Assert.Equal(1, r.ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType.Turret, true));
            // The plain reads step past the close marker, so the bool is followed directly by the
            // 8.
            Assert.True(r.GetNextBool());
            Assert.Equal(8, r.GetNextInt());
            // All 12 used elements have been consumed.
            Assert.True(r.EndReached());

            // Read from the marker on, the reads stop at the used end, before the unused 8.
            r = new ExtraInfoArrayReadPackage(11);
            Assert.True(r.FindDelimiterAndSpoolToIt(DelimiterType.Turret));
            Assert.True(r.GetNextBool());
            // With only 11 elements in use, the read past the end gives 0 instead of the 8.
            Assert.Equal(0, r.GetNextInt());

            w.Clear();
            w.WriteNextString("a\U0001F600b");
            Array.Copy(ExtraInfoArrayWritePackage.DataArray, ExtraInfoArrayReadPackage.DataArray, (int)w.ElementsUsed);
            Assert.Equal("a\U0001F600b", new ExtraInfoArrayReadPackage((int)w.ElementsUsed).GetNextString());
        }

        [Fact]
        public void FourBytesPackIntoOneIntAndOutOfRangeValuesAreRefused()
        {
            // Four byte lanes, numbered 0 to 3 with lane 0 lowest, are packed into one int.
            var e = new EncoderDecoder();
            e.EncodeUint8(255, 0);
            e.EncodeUint8(0, 1);
            e.EncodeFloat(5f, 0f, 10f, 2); // 0.5 * 255 = 127.5, truncated to 127
            e.EncodeUint8(1, 3);
            var packed = e.GetEncodedInt32();
            // 255·1 + 0·256 + 127·65536 + 1·16777216.
            Assert.Equal(255 + 127 * 65536 + 16777216, packed);

            var d = new EncoderDecoder(packed);
            Assert.Equal(255, d.DecodeUint8(0));
            Assert.Equal(127, d.DecodeUint8(2));
            // Decoding gives 127/255·10, about 4.98 instead of 5, because the float was truncated
            // to a byte.
            Assert.Equal(127f / 255f * 10f, d.DecodeFloat(0f, 10f, 2), 5);

            // A value over 255, lane 4, a float outside its range and a negative lane each throw
            // ArithmeticException.
            Assert.Throws<ArithmeticException>(() => e.EncodeUint8(256, 0));
            Assert.Throws<ArithmeticException>(() => e.EncodeUint8(1, 4));
            Assert.Throws<ArithmeticException>(() => e.EncodeFloat(11f, 0f, 10f, 0));
            Assert.Throws<ArithmeticException>(() => d.DecodeUint8(-1));
        }
    }

    /// <summary>Job 9: BinaryFormatHelper.</summary>
    public class BinaryFormatTests : SerialisationWorld
    {
        [Fact]
        public void UnityValuesAndASettingGroupSurviveTheCompressedBinaryRoundTrip()
        {
            // Settings(4) gives the group unique id 4, which the round trip must keep.
            var set = new Settings(4);
            set.Power.Us = 7.5f;
            set.Name.Us = "Gun";
            var snapshot = new Snapshot
            {
                Aim = new Vector3(1f, -2f, 3.5f),
                Tint = new Color(0.25f, 0.5f, 0.75f, 1f),
                Turn = new Quaternion(0f, 0.6f, 0f, 0.8f),
                Pad = new Vector4(1f, 2f, 3f, 4f),
                Label = "front",
                Set = set
            };

            var back = BinaryFormatHelper.FromBytes<Snapshot>(BinaryFormatHelper.ToBytes(snapshot));

            Assert.Equal(snapshot.Aim, back.Aim);
            Assert.Equal(snapshot.Tint, back.Tint);
            // The quaternion is checked only on y and w, the two components set to non-zero
            // values.
            Assert.Equal(snapshot.Turn.y, back.Turn.y);
            Assert.Equal(snapshot.Turn.w, back.Turn.w);
            Assert.Equal(snapshot.Pad, back.Pad);
            Assert.Equal("front", back.Label);
            Assert.Equal(4u, back.Set.UniqueId);
            Assert.Equal(7.5f, back.Set.Power.Us);
            Assert.Equal("Gun", back.Set.Name.Us);
        }
    }
}
