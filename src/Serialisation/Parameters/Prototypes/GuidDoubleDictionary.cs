/*
 * Stores a Guid-to-double map as fixed-size entries. Each entry is a 16-byte GUID followed by an
 * 8-byte double, read and written at the start of the supplied entry buffer.
 */
using System;
using System.Linq;
using SeltaVel.Core.Serialisation.Bytes;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class GuidDoubleDictionary : VarDictionary<Guid, double>
    {
        public override void ByteToEntry(byte[] bytes)
        {
            uint cursor = 0;
            var key = ByteConversion.ConvertOutGuid(bytes, ref cursor);
            var value = ByteConversion.ConvertOutDouble(bytes, ref cursor);

            Us.Add(key, value);
        }

        public override uint EntriesAndBytesPerEntry(out uint keyBytes)
        {
            // 24 = 16 bytes for the GUID plus 8 for the double.
            keyBytes = 24;
            return (uint) Us.Count;
        }

        public override void EntryToByte(uint keyIndex, ref byte[] byteArray)
        {
            uint cursor = 0;
            // ElementAt walks the dictionary for each index, so entries are written in enumeration
            // order at linear cost per entry.
            ByteConversion.ConvertInGuid(byteArray, ref cursor, Us.ElementAt((int) keyIndex).Key);
            ByteConversion.ConvertInDouble(byteArray, ref cursor, Us.ElementAt((int) keyIndex).Value);
        }
    }
}
