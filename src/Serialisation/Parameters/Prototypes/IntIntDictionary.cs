/*
 * Stores an int-to-int map as 8-byte entries, with the key at offset 0 and the value at offset 4.
 */
using System.Linq;
using SeltaVel.Core.Serialisation.Bytes;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class IntIntDictionary : VarDictionary<int, int>
    {
        public override uint EntriesAndBytesPerEntry(out uint keyBytes)
        {
            keyBytes = 8;
            return (uint) Us.Count;
        }

        public override void EntryToByte(uint keyIndex, ref byte[] byteArray)
        {
            // ElementAt walks the map for each index, so entry order follows enumeration.
            ByteConversion.ConvertInInt32(byteArray, 0, Us.ElementAt((int) keyIndex).Key);
            ByteConversion.ConvertInInt32(byteArray, 4, Us.ElementAt((int) keyIndex).Value);
        }

        public override void ByteToEntry(byte[] bytes)
        {
            var theKey = ByteConversion.ConvertOutInt32(bytes, 0);
            var theValue = ByteConversion.ConvertOutInt32(bytes, 4);
            // Uses the indexer instead of Add, so a repeated key keeps the last value read.
            Us[theKey] = theValue;
        }
    }
}
