/*
 * Stores a list of component references as their 16-byte GUIDs. Names are not stored, so a loaded
 * reference carries the fixed name "Name not saved".
 */
using System;
using SeltaVel.Core.Id;
using SeltaVel.Core.Serialisation.Bytes;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public class RefToComponentIdList : VarList<ReferenceToComponentId>
    {
        public override void ByteToEntry(byte[] bytes)
        {
            uint cursor = 0;
            var key = new ComponentId(ByteConversion.ConvertOutGuid(bytes, ref cursor), "Name not saved");
            Us.Add(new ReferenceToComponentId(key));
        }

        public override uint EntriesAndBytesPerEntry(out uint entryBytes)
        {
            entryBytes = 16;
            return (uint) Us.Count;
        }

        public override void EntryToByte(uint keyIndex, ref byte[] byteArray)
        {
            uint cursor = 0;
            // A reference with no target is written as Guid.Empty, so the entry still occupies its
            // 16 bytes.
            ByteConversion.ConvertInGuid(byteArray, ref cursor, Us[(int) keyIndex].Reference?.Guid ?? Guid.Empty);
        }
    }
}
