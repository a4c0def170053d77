/*
 * Stores a list of ints as 4-byte entries in BitConverter's machine byte order; loading appends
 * them in stream order.
 */
using System;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class IntList : VarList<int>
    {
        public override uint EntriesAndBytesPerEntry(out uint entryBytes)
        {
            entryBytes = 4;
            return (uint) Us.Count;
        }

        public override void EntryToByte(uint keyIndex, ref byte[] byteArray)
        {
            var bytes = BitConverter.GetBytes(Us[(int) keyIndex]);

            // Copies only the first 4 bytes; the entry buffer is assumed to be at least that long.
            for (var i = 0; i < 4; i++)
                byteArray[i] = bytes[i];
        }

        public override void ByteToEntry(byte[] bytes)
        {
            Us.Add(BitConverter.ToInt32(bytes, 0));
        }
    }
}
