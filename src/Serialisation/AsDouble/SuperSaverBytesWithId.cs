/*
 * Stores values under numeric ids in a compact byte format and reads them back; each instance
 * either writes or reads, as fixed at construction. Values go into the static DataSorted buffer as
 * records made of a 2-byte id, a 1-byte length and the payload, and WriteHeader marks in the
 * static Header buffer where each section starts. Serialise packs the header and data into a
 * packet preceded by an object id and the lengths, and Deserialise loads such a packet back into
 * the same static buffers for reading. A reader calls FindHeader to select a section, and each
 * ById call then scans only that section for a matching record, returning the passed default with
 * completed false when none is found. TRACE is defined so the Trace.WriteLine calls in Deserialise
 * are compiled in.
 */
#define TRACE

using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation.Bytes;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Types;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;
using System.Linq;
using SeltaVel.Core.Logger;
using System.Collections.Concurrent;

namespace SeltaVel.Core.Serialisation.AsDouble
{
    public class SuperSaverBytesWithId : ISuperSaver
    {
        /// <summary>
        /// A header entry holds the section id in 3 bytes, then its start position in the data in
        /// the space reserved by the two _headerPosBytes, which makes 7 bytes per entry.
        /// </summary>
        public const byte _headerIdBytes = 3;
        public const byte _headerPosBytes = 2;
        public const byte _headerTotalBytes = _headerIdBytes + _headerPosBytes + _headerPosBytes;
        public const int HeaderSpacesSupported = 10000;

        public bool Writing { get; }

        /// <summary>
        /// _headersWritten counts header entries. _datasWrittenSorted is the write cursor into
        /// DataSorted when writing, and the start of the current section when reading, as
        /// FindHeader and Deserialise set it.
        /// </summary>
        private uint _headersWritten = 0, _datasWrittenSorted = 0;
        /// <summary>
        /// Set by Deserialise to the number of data bytes loaded; FindHeader uses it as the end of
        /// the last section.
        /// </summary>
        public uint _totalDataLengthSorted = 0;

        /// <summary>
        /// Length of the section a reader scans, starting at _datasWrittenSorted.
        /// </summary>
        private uint _readerLengthOfSortedSegment;
        /// <summary>
        /// Header size in bytes, for example 3 entries take 21 bytes.
        /// </summary>
        private uint _headerLength => _headersWritten * _headerTotalBytes;
        /// <summary>
        /// On a reader this reflects the section start rather than a count of written bytes.
        /// </summary>
        public bool AnythingWritten => _datasWrittenSorted != 0;

        /// <summary>
        /// Header bytes plus _totalDataLengthSorted, which Deserialise sets; a writer's data cursor
        /// is not part of it.
        /// </summary>
        public uint SizeInBytes => _headerLength + _totalDataLengthSorted;

        public ulong Id;
        /// <summary>
        /// Both buffers are static, so every instance, writer or reader, uses the same storage, and
        /// Deserialise overwrites whatever any other instance has put there.
        /// </summary>
        public static byte[] DataSorted = new byte[2000000];
        public static byte[] Header = new byte[70000];

        /// <summary>
        /// Ids already given to WriteHeader, used to reject a second header with the same id.
        /// </summary>
        private readonly HashSet<uint> _headerIds = new HashSet<uint>();

        public SuperSaverBytesWithId(bool writing)
        {
            Writing = writing;
        }


        /// <summary>
        /// In write mode length is left as passed; in read mode it receives the section length from
        /// FindHeader.
        /// </summary>
        public bool ReadWriteHeader(uint i, ref uint length)
        {
            if (Writing)
            {
                WriteHeader(i);
                return true;
            }
            else
            {
                return FindHeader(i, out length);
            }
        }

        /// <summary>
        /// Selects which field of a header entry HeaderByte reads.
        /// </summary>
        private enum HeaderByteType
        {
            Id, SortedStart
        }

        /// <summary>
        /// Entry n starts at byte n*7, so entry 2 has its id at bytes 14 to 16 and its start
        /// position from byte 17.
        /// </summary>
        private uint HeaderByte(uint iHeader, HeaderByteType type)
        {
            if (type == HeaderByteType.Id)
            {
                return ByteConversion.ConvertOut(Header, iHeader * _headerTotalBytes, _headerIdBytes);
            }
            else
            {
                return ByteConversion.ConvertOutLegacyElements(Header, iHeader * _headerTotalBytes + _headerIdBytes);
            }
        }

        /// <summary>
        /// Reads entry 0 from the buffer whether or not any header was written or loaded.
        /// </summary>
        public uint GetFirstHeaderId()
        {
            return HeaderByte(0, HeaderByteType.Id);
        }

        // When reading the header find the first occurance
        public bool FindHeader(uint i, out uint length)
        {
            // The scan runs in written order, so the first entry with the id wins. A section runs
            // from its recorded start to the next entry's start, or to _totalDataLengthSorted for
            // the last entry: with starts 0 and 20 and 50 bytes of data, the sections are 20 and
            // 30 bytes long.
            for (uint j = 0; j < _headersWritten; j++)
            {
                if (HeaderByte(j, HeaderByteType.Id) == i)
                {
                    // Moves the read position to the section start, which every later ById call
                    // scans from.
                    _datasWrittenSorted = HeaderByte(j, HeaderByteType.SortedStart);

                    if (j < _headersWritten - 1)
                    {
                        uint next = HeaderByte(j + 1, HeaderByteType.SortedStart);
                        _readerLengthOfSortedSegment = next - _datasWrittenSorted;
                    }
                    else
                    {
                        _readerLengthOfSortedSegment = _totalDataLengthSorted - _datasWrittenSorted;
                    }

                    length = _readerLengthOfSortedSegment;

                    return true;
                }
            }

            length = 0;
            return false;
        }


        // When writing output the first occurance of that ID. 
        public void WriteHeader(uint i)
        {
            if (Writing)
            {
                // Only the first use of an id adds an entry, storing the current data cursor so
                // the section begins with the next value written. Outside write mode the call does
                // nothing.
                if (_headerIds.Add(i))
                {
                    ByteConversion.ConvertIn(Header, _headersWritten * _headerTotalBytes, _headerIdBytes, i);
                    ByteConversion.ConvertInLegacyElements(Header, _headersWritten * _headerTotalBytes + _headerIdBytes, _datasWrittenSorted);
                    _headersWritten++;
                }
                else
                {
                    throw new Exception($"Trying to add the same header ({i}) twice");
                }
            }
        }

        /// <summary>
        /// Packet layout: object id in bytesToWrite bytes, header length in bytes as 2 bytes, a
        /// 2-byte zero, data length as 2-byte pieces, the header bytes, then the data bytes. The
        /// data length is the current data cursor, so everything written so far is copied.
        /// </summary>
        public void Serialise(byte[] list, ref uint startByte, ulong objectId, byte bytesToWrite)
        {
            // Rejects an object id that needs more bytes than the width the caller chose for it.
            if (ByteConversion.ElementsNeeded(objectId) > bytesToWrite)
            {
                throw new ArgumentException($"{bytesToWrite} is not large enough to store {objectId}");
            }

            ByteConversion.ConvertInAnUnsignedInt(list, startByte, bytesToWrite, objectId);
            startByte += bytesToWrite;

            // Deserialise divides this byte count by 7 to get the number of entries back.
            ByteConversion.ConvertIn(list, startByte, 2, _headersWritten * _headerTotalBytes);
            startByte += 2;
            ByteConversion.ConvertIn(list, startByte, 2, 0); // In this intreation of the code it doesn't make sense to have an int
            startByte += 2;

            WriteInLargeNumberInPieces(list, ref startByte, _datasWrittenSorted);

            for (int i = 0; i < _headersWritten * _headerTotalBytes; i++)
            {
                list[startByte++] = Header[i];
            }

            for (int i = 0; i < _datasWrittenSorted; i++)
            {
                list[startByte++] = DataSorted[i];
            }
        }

        /// <summary>
        /// Writes toWrite as 2-byte pieces of at most 65535 and stops after the first piece below
        /// 65535: 70000 becomes 65535 then 4465, and exactly 65535 becomes 65535 then 0. At most
        /// 100 pieces are written.
        /// </summary>
        private void WriteInLargeNumberInPieces(byte[] list, ref uint startByte, uint toWrite)
        {
            for (int i = 0; i < 100; i++)
            {
                var canWrite = System.Math.Min(65535, toWrite);
                ByteConversion.ConvertIn(list, startByte, 2, canWrite);
                startByte += 2;
                if (toWrite >= 65535)
                {
                    toWrite -= 65535;
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Inverse of WriteInLargeNumberInPieces: adds up 2-byte pieces until one is below 65535,
        /// so 65535 followed by 4465 reads back as 70000.
        /// </summary>
        private uint ReadOutLargeNumberInPieces(byte[] list, ref uint startFrom)
        {
            uint total = 0;
            for (int i = 0; i < 100; i++)
            {
                var readIn = ByteConversion.ConvertOut(list, startFrom, 2);
                total += readIn;
                startFrom += 2;
                if (readIn >= 65535)
                {
                    // Keep looping
                }
                else
                {
                    // Job Done
                    break;
                }
            }

            return total;
        }


        /// <summary>
        /// Loads a packet made by Serialise into the static buffers, returns its object id and
        /// leaves startFrom just past the packet. Throws ArgumentException before copying anything
        /// if the declared sizes exceed the buffers or what remains of the packet.
        /// </summary>
        public ulong Deserialise(byte[] fullPacket, ref uint startFrom, byte bytesInTheObjectId)
        {
            Id = ByteConversion.ConvertOutAnUnsignedInt(fullPacket, startFrom, bytesInTheObjectId);
            startFrom += bytesInTheObjectId;

            uint length = ByteConversion.ConvertOut(fullPacket, startFrom, 2);
            startFrom += 2;
            // The stored header length is in bytes; 21 bytes gives 3 entries.
            _headersWritten = length / _headerTotalBytes;
            _datasWrittenSorted = 0; // A reader reused for the next record starts at its first record again.

            ByteConversion.ConvertOut(fullPacket, startFrom, 2); // Legacy that is no longer used
            startFrom += 2;

            _totalDataLengthSorted = ReadOutLargeNumberInPieces(fullPacket, ref startFrom);

            // The sum is taken as ulong so that large declared sizes cannot wrap around and slip
            // past the comparison.
            if (length > Header.Length || _totalDataLengthSorted > DataSorted.Length ||
                (ulong) startFrom + length + _totalDataLengthSorted > (ulong) fullPacket.Length)
            {
                throw new ArgumentException($"Packet {Id} declares a header of {length} and data of {_totalDataLengthSorted} bytes which do not fit the packet or buffers");
            }

            for (int i = 0; i < length; i++)
            {
                if (startFrom >= fullPacket.Length)
                {
                    Trace.WriteLine($"{Id} !!!!! {length} {startFrom - i} {startFrom} {_headersWritten} {_totalDataLengthSorted}");
                }
                Header[i] = fullPacket[startFrom++];
            }

            for (int i = 0; i < _totalDataLengthSorted; i++)
            {
                if (startFrom >= fullPacket.Length)
                {
                    Trace.WriteLine($"{Id} !!!!! {length} {startFrom - i} {startFrom} {_headersWritten} {_totalDataLengthSorted}");
                }
                DataSorted[i] = fullPacket[startFrom++];
            }

            // Until FindHeader selects a section, reads scan from byte 0 up to the first header's
            // start, which covers the values written before any header, or over all the data when
            // there are no headers.
            if (length == 0)
            {
                _readerLengthOfSortedSegment = _totalDataLengthSorted;
            }
            else
            {
                _readerLengthOfSortedSegment = HeaderByte(0, HeaderByteType.SortedStart);
            }

            return Id;
        }

        /// <summary>
        /// Builds a reader by serialising with object id 0 in one byte and deserialising the
        /// result; because the buffers are static, the reader works on the same storage as this
        /// instance.
        /// </summary>
        public SuperSaverBytesWithId ConvertToReader()
        {
            var newOne = new SuperSaverBytesWithId(false);
            // A scratch buffer as long as ByteStore.MegaBytes holds the packet.
            var superBigBytes = new byte[ByteStore.MegaBytes.Length];

            uint cursor = 0;
            Serialise(superBigBytes, ref cursor, 0, 1);

            cursor = 0;
            newOne.Deserialise(superBigBytes, ref cursor, 1);

            // Throws if the one-byte object id of 0 does not read back as 0.
            if (newOne.Id != 0) throw new Exception("Why is the ID not 0?");

            return newOne;
        }

        /// <summary>
        /// Walks the records of the current section and returns true with cursor at the payload of
        /// the first record whose id and length both match. A record with the same id but a
        /// different length is skipped, so a value saved as a type of another size is reported as
        /// not found.
        /// </summary>
        private bool ByIdHelpRead(uint id, uint lengthLookingFor, out uint cursor)
        {
            cursor = _datasWrittenSorted;
            while (cursor < _datasWrittenSorted + _readerLengthOfSortedSegment)
            {
                uint recordedId = ByteConversion.ConvertOut(DataSorted, cursor, 2);
                cursor += 2;
                uint lengthFound = ByteConversion.ConvertOut(DataSorted, cursor, 1);
                cursor += 1;

                if (recordedId == id && lengthFound == lengthLookingFor) return true;

                cursor += lengthFound;
            }

            return false;
        }

        /// <summary>
        /// Same walk, but it matches on id only, for variable-length values, and length receives
        /// that record's length byte. Both walks stop at the section end, so they never find a
        /// record in another section.
        /// </summary>
        private bool ByIdHelpRead(uint id, out uint length, out uint cursor)
        {
            cursor = _datasWrittenSorted;
            while (cursor < _datasWrittenSorted + _readerLengthOfSortedSegment)
            {
                uint recordedId = ByteConversion.ConvertOut(DataSorted, cursor, 2);
                cursor += 2;
                length = ByteConversion.ConvertOut(DataSorted, cursor, 1);
                cursor += 1;

                if (recordedId == id) return true;
                cursor += length;
            }

            length = 0;
            return false;
        }

        /// <summary>
        /// Writes a record's 2-byte id and 1-byte length, and the caller then writes the payload.
        /// Only sizes up to 255 fit the single length byte, so a larger size is logged and recorded
        /// as 255.
        /// </summary>
        private void ByIdHelpWrite(uint id, uint dataSize)
        {
            ByteConversion.ConvertIn(DataSorted, _datasWrittenSorted, 2, id);
            _datasWrittenSorted += 2;
            if (dataSize > 255) // Bytes to pass an int
            {
                AdvLogger.LogWarning("Data sizes above 255 not supported- going to write 255 as the length.", LogOptions._AlertDevInGame);
                dataSize = 255;
            }
            ByteConversion.ConvertIn(DataSorted, _datasWrittenSorted, 1, dataSize);
            _datasWrittenSorted += 1;
        }

        /// <summary>
        /// Converts the id to uint and the Color to Color32, so the channels are stored as 4 bytes
        /// and the result comes back as a Color through Color32.
        /// </summary>
        public Color ById(int id, Color d, out bool completed) => ById((uint) id, (Color32) d, out completed);

        /// <summary>
        /// Stored in r, g, b, a order, and the read takes them in the same order because C#
        /// evaluates constructor arguments left to right.
        /// </summary>
        public Color32 ById(uint id, Color32 d, out bool completed)
        {
            if (Writing)
            {
                ByIdHelpWrite(id, 4);

                DataSorted[_datasWrittenSorted++] = d.r;
                DataSorted[_datasWrittenSorted++] = d.g;
                DataSorted[_datasWrittenSorted++] = d.b;
                DataSorted[_datasWrittenSorted++] = d.a;

                completed = true;
                return d;
            }
            else
            {
                if (ByIdHelpRead(id, 4, out var cursor))
                {
                    completed = true;
                    return new Color32(DataSorted[cursor++], DataSorted[cursor++], DataSorted[cursor++], DataSorted[cursor++]);
                }
                else
                {
                    completed = false;
                    return d;
                }
            }
        }

        /// <summary>
        /// Three 4-byte floats make a 12-byte record. A Vector3i record is also 12 bytes, so a read
        /// here would also accept an id written as a Vector3i.
        /// </summary>
        public Vector3 ById(uint id, Vector3 d, out bool completed)
        {
            if (Writing)
            {
                ByIdHelpWrite(id, 12);

                ByteConversion.ConvertInFloat(DataSorted, _datasWrittenSorted, d.x);
                _datasWrittenSorted += 4;
                ByteConversion.ConvertInFloat(DataSorted, _datasWrittenSorted, d.y);
                _datasWrittenSorted += 4;
                ByteConversion.ConvertInFloat(DataSorted, _datasWrittenSorted, d.z);
                _datasWrittenSorted += 4;

                completed = true;
                return d;
            }
            else
            {
                if (ByIdHelpRead(id, 12, out var cursor))
                {
                    completed = true;
                    float vx = ByteConversion.ConvertOutFloat(DataSorted, cursor); cursor += 4;
                    float vy = ByteConversion.ConvertOutFloat(DataSorted, cursor); cursor += 4;
                    float vz = ByteConversion.ConvertOutFloat(DataSorted, cursor);
                    d = new Vector3(vx, vy, vz);
                    return d;
                }
                else
                {
                    completed = false;
                    return d;
                }
            }
        }

        /// <summary>
        /// Two 4-byte floats, x then y, in an 8-byte record; double and long records are 8 bytes as
        /// well.
        /// </summary>
        public Vector2 ById(uint id, Vector2 d, out bool completed)
        {
            if (Writing)
            {
                ByIdHelpWrite(id, 8);

                ByteConversion.ConvertInFloat(DataSorted, _datasWrittenSorted, d.x);
                _datasWrittenSorted += 4;
                ByteConversion.ConvertInFloat(DataSorted, _datasWrittenSorted, d.y);
                _datasWrittenSorted += 4;

                completed = true;
                return d;
            }
            else
            {
                if (ByIdHelpRead(id, 8, out var cursor))
                {
                    completed = true;
                    float vx = ByteConversion.ConvertOutFloat(DataSorted, cursor); cursor += 4;
                    float vy = ByteConversion.ConvertOutFloat(DataSorted, cursor);
                    d = new Vector2(vx, vy);
                    return d;
                }
                else
                {
                    completed = false;
                    return d;
                }
            }
        }

        /// <summary>
        /// Three 4-byte ints in x, y, z order.
        /// </summary>
        public Vector3i ById(uint id, Vector3i d, out bool completed)
        {
            if (Writing)
            {
                ByIdHelpWrite(id, 12);

                ByteConversion.ConvertInInt32(DataSorted, _datasWrittenSorted, d.x);
                _datasWrittenSorted += 4;
                ByteConversion.ConvertInInt32(DataSorted, _datasWrittenSorted, d.y);
                _datasWrittenSorted += 4;
                ByteConversion.ConvertInInt32(DataSorted, _datasWrittenSorted, d.z);
                _datasWrittenSorted += 4;

                completed = true;
                return d;
            }
            else
            {
                if (ByIdHelpRead(id, 12, out var cursor))
                {
                    completed = true;
                    int vx = ByteConversion.ConvertOutInt32(DataSorted, cursor); cursor += 4;
                    int vy = ByteConversion.ConvertOutInt32(DataSorted, cursor); cursor += 4;
                    int vz = ByteConversion.ConvertOutInt32(DataSorted, cursor);
                    d = new Vector3i(vx, vy, vz);
                    return d;
                }
                else
                {
                    completed = false;
                    return d;
                }
            }
        }
        /// <summary>
        /// Four 4-byte ints in x, y, z, w order, 16 bytes, the same length as a Guid record.
        /// </summary>
        public Vector4i ById(uint id, Vector4i d, out bool completed)
        {
            if (Writing)
            {
                ByIdHelpWrite(id, 16);

                ByteConversion.ConvertInInt32(DataSorted, _datasWrittenSorted, d.x);
                _datasWrittenSorted += 4;
                ByteConversion.ConvertInInt32(DataSorted, _datasWrittenSorted, d.y);
                _datasWrittenSorted += 4;
                ByteConversion.ConvertInInt32(DataSorted, _datasWrittenSorted, d.z);
                _datasWrittenSorted += 4;
                ByteConversion.ConvertInInt32(DataSorted, _datasWrittenSorted, d.w);
                _datasWrittenSorted += 4;

                completed = true;
                return d;
            }
            else
            {
                if (ByIdHelpRead(id, 16, out var cursor))
                {
                    completed = true;
                    int vx = ByteConversion.ConvertOutInt32(DataSorted, cursor); cursor += 4;
                    int vy = ByteConversion.ConvertOutInt32(DataSorted, cursor); cursor += 4;
                    int vz = ByteConversion.ConvertOutInt32(DataSorted, cursor); cursor += 4;
                    int vw = ByteConversion.ConvertOutInt32(DataSorted, cursor);
                    d = new Vector4i(vx, vy, vz, vw);
                    return d;
                }
                else
                {
                    completed = false;
                    return d;
                }
            }
        }

        /// <summary>
        /// 8-byte record; the helpers here take the cursor by ref instead of the explicit += used
        /// in other overloads.
        /// </summary>
        public double ById(uint id, double d, out bool completed)
        {
            if (Writing)
            {
                ByIdHelpWrite(id, 8);

                ByteConversion.ConvertInDouble(DataSorted, ref _datasWrittenSorted, d);

                completed = true;
                return d;
            }
            else
            {
                if (ByIdHelpRead(id, 8, out var cursor))
                {
                    completed = true;
                    return ByteConversion.ConvertOutDouble(DataSorted, ref cursor);
                }
                else
                {
                    completed = false;
                    return d;
                }
            }
        }

        /// <summary>
        /// 4-byte record, the same length as int, uint and Color32 records.
        /// </summary>
        public float ById(uint id, float f, out bool completed)
        {
            if (Writing)
            {
                ByIdHelpWrite(id, 4);

                ByteConversion.ConvertInFloat(DataSorted, _datasWrittenSorted, f);
                _datasWrittenSorted += 4;

                completed = true;
                return f;
            }
            else
            {
                if (ByIdHelpRead(id, 4, out var cursor))
                {
                    completed = true;
                    return ByteConversion.ConvertOutFloat(DataSorted, cursor);
                }
                else
                {
                    completed = false;
                    return f;
                }
            }
        }

        public int ById(uint id, int i, out bool completed)
        {
            if (Writing)
            {
                ByIdHelpWrite(id, 4);

                ByteConversion.ConvertInInt32(DataSorted, _datasWrittenSorted, i);
                _datasWrittenSorted += 4;

                completed = true;
                return i;
            }
            else
            {
                if (ByIdHelpRead(id, 4, out var cursor))
                {
                    completed = true;
                    return ByteConversion.ConvertOutInt32(DataSorted, cursor);
                }
                else
                {
                    completed = false;
                    return i;
                }
            }
        }
        /// <summary>
        /// Written with ConvertIn over 4 bytes rather than the Int32 helper used for int.
        /// </summary>
        public uint ById(uint id, uint i, out bool completed)
        {
            if (Writing)
            {
                ByIdHelpWrite(id, 4);

                ByteConversion.ConvertIn(DataSorted, _datasWrittenSorted, 4, i);
                _datasWrittenSorted += 4;

                completed = true;
                return i;
            }
            else
            {
                if (ByIdHelpRead(id, 4, out var cursor))
                {
                    completed = true;
                    return ByteConversion.ConvertOut(DataSorted, cursor, 4);
                }
                else
                {
                    completed = false;
                    return i;
                }
            }
        }
        public long ById(uint id, long i, out bool completed)
        {
            if (Writing)
            {
                ByIdHelpWrite(id, 8);

                ByteConversion.ConvertInInt64(DataSorted, _datasWrittenSorted, i);
                _datasWrittenSorted += 8;

                completed = true;
                return i;
            }
            else
            {
                if (ByIdHelpRead(id, 8, out var cursor))
                {
                    completed = true;
                    return ByteConversion.ConvertOutInt64(DataSorted, cursor);
                }
                else
                {
                    completed = false;
                    return i;
                }
            }
        }

        /// <summary>
        /// The payload is a single byte.
        /// </summary>
        public bool ById(uint id, bool b, out bool completed)
        {
            if (Writing)
            {
                ByIdHelpWrite(id, 1);

                ByteConversion.ConvertIn(DataSorted, _datasWrittenSorted, b);
                _datasWrittenSorted += 1;

                completed = true;
                return b;
            }
            else
            {
                if (ByIdHelpRead(id, 1, out var cursor))
                {
                    completed = true;
                    return ByteConversion.ConvertOut(DataSorted, cursor);
                }
                else
                {
                    completed = false;
                    return b;
                }
            }
        }

        public Guid ById(uint id, Guid d, out bool completed)
        {
            // completed starts true, and only the branch that finds nothing clears it.
            completed = true;

            if (Writing)
            {
                ByIdHelpWrite(id, 16);

                ByteConversion.ConvertInGuid(DataSorted, ref _datasWrittenSorted, d);

                return d;
            }
            else
            {
                if (ByIdHelpRead(id, 16, out var cursor))
                {
                    return ByteConversion.ConvertOutGuid(DataSorted, ref cursor);
                }
                else
                {
                    completed = false;
                    return d;
                }
            }
        }

        /// <summary>
        /// The UTF-8 bytes go through WriteInChunksOf255, so a string of any length becomes
        /// consecutive records with the same id. The read finds the first record by id alone, and
        /// ReadInChunksOf255 follows on to the rest.
        /// </summary>
        public string ById(uint id, string theString, out bool completed)
        {
            completed = true;
                
            if (Writing) // This is writing
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(theString);
                WriteInChunksOf255(id, bytes);
                return theString;
            }
            else
            {
                if (ByIdHelpRead(id, out var length, out var cursor))
                {
                    byte[] stringbytes = ReadInChunksOf255(id, length, cursor);

                    return System.Text.Encoding.UTF8.GetString(stringbytes);
                }
                else
                {
                    completed = false;
                    return theString;
                }
            }
        }

        private void WriteInChunksOf255(uint id, byte[] bytes)
        {
            // A value whose length is a multiple of 255 (empty included) ends with a record of length 0,
            // so the reader stops there rather than reading on into the next record.
            for (int i = 0; i <= bytes.Length; i += 255)
            {
                // Each record holds up to 255 bytes: 300 bytes give records of 255 and 45, and 510
                // bytes give 255, 255 and 0.
                ByIdHelpWrite(id, (uint)System.Math.Min(255, bytes.Length - i));

                ByteConversion.ConvertInBytes(DataSorted, ref _datasWrittenSorted, new ArraySegment<byte>(bytes, i, System.Math.Min(255, bytes.Length - i)));
            }
        }

        /// <summary>
        /// Reads the first chunk at cursor and, as long as the last chunk was a full 255 bytes,
        /// reads the next record if it carries the same id. Chunk n is copied to offset 255*n,
        /// which works because every chunk but the last is 255 bytes: 255 then 45 yields 300 bytes
        /// with the second chunk at 255.
        /// </summary>
        private byte[] ReadInChunksOf255(uint id, uint length, uint cursor)
        {
            var pieces = new List<byte[]>();

            pieces.Add(new byte[length]);
            ByteConversion.ConvertOutBytes(DataSorted, ref cursor, pieces[0]);

            uint totalLength = length;

            while (length == 255)
            {
                // Is there a next piece?
                if (ByteConversion.ConvertOut(DataSorted, cursor, 2) != id) break;
                cursor += 2;
                length = ByteConversion.ConvertOut(DataSorted, cursor, 1);
                cursor += 1;

                pieces.Add(new byte[length]);

                ByteConversion.ConvertOutBytes(DataSorted, ref cursor, pieces.Last());

                totalLength += length;
            }

            byte[] stringbytes = new byte[totalLength];
            for (int i = 0; i < pieces.Count; i++)
            {
                pieces[i].CopyTo(stringbytes, 255 * i);
            }

            return stringbytes;
        }

        /// <summary>
        /// One record holds the 16-byte Guid followed by the ASCII name; the read takes the record
        /// length minus 16 as the name length.
        /// </summary>
        public ComponentId ById(uint id, ComponentId theId, out bool completed)
        {
            completed = true;
            if (Writing)
            {
                byte[] nameBytes = System.Text.Encoding.ASCII.GetBytes(theId.Name);
                // ByIdHelpWrite caps 16 plus the name length at 255, which matches the name being
                // cut to 239 bytes below.
                ByIdHelpWrite(id, (uint) (16 + nameBytes.Length));

                ByteConversion.ConvertInGuid(DataSorted, ref _datasWrittenSorted, theId.Guid);
                // Only as much of the name as the record's length (at most 255) holds.
                ByteConversion.ConvertInBytes(DataSorted, ref _datasWrittenSorted, new ArraySegment<byte>(nameBytes, 0, System.Math.Min(255 - 16, nameBytes.Length)));

                return theId;
            }
            else
            {
                Guid g = Guid.Empty;
                string s = "";

                if (ByIdHelpRead(id, out var length, out var cursor))
                {
                    g = ByteConversion.ConvertOutGuid(DataSorted, ref cursor);

                    s = ByteConversion.ConvertOutString(DataSorted, ref cursor, length - 16);
                    return new ComponentId(g, s);
                }

                completed = false;
                return theId;
            }
        }
        /// <summary>
        /// Writes all entries, each turned into bytesPer bytes by EntryToByte, as one chunked byte
        /// run under the id. Reading calls PrepareForLoading, reassembles the chunks, passes each
        /// bytesPer-sized slice to ByteToEntry in order and then calls AfterLoading; the number of
        /// entries comes from the stored bytes, not from EntriesAndBytesPerEntry.
        /// </summary>
        public IVarCustomSave ById(uint id, IVarCustomSave d, out bool completed)
        {
            if (Writing)
            {
                var entries = d.EntriesAndBytesPerEntry(out var bytesPer);
                var bytes = new byte[bytesPer * entries];

                var miniBytes = new byte[bytesPer];

                uint cursor = 0;
                for (uint i = 0; i < entries; i++)
                {
                    // miniBytes is reused for every entry, and its contents are copied into bytes
                    // before the next call.
                    d.EntryToByte(i, ref miniBytes);
                    ByteConversion.ConvertInBytes(bytes, ref cursor, miniBytes);
                }

                WriteInChunksOf255(id, bytes);

                completed = true;
                return d;
            }
            else
            {
                if (ByIdHelpRead(id, out var length, out var cursor))
                {
                    // Runs only when the id is found, and before the stored bytes are read.
                    d.PrepareForLoading();
                    byte[] bytes = ReadInChunksOf255(id, length, cursor);

                    var entries = d.EntriesAndBytesPerEntry(out var bytesPer);
                    // Integer division drops a trailing partial entry: 10 bytes with bytesPer 4
                    // gives 2 entries.
                    var loops = bytes.Length / (int)bytesPer;

                    var miniBytes = new byte[bytesPer];

                    cursor = 0;
                    for (int i = 0; i < loops; i++)
                    {
                        ByteConversion.ConvertOutBytes(bytes, ref cursor, miniBytes);
                        d.ByteToEntry(miniBytes);
                    }

                    completed = true;
                    d.AfterLoading();
                    return d;
                }
                else
                {
                    completed = false;
                    return d;
                }
            }
        }
    }
}
