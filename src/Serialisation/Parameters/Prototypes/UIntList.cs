/*
 * A VarList of uint that writes each entry as 4 bytes through BitConverter, in the machine's byte
 * order, and appends one entry per 4-byte read.
 */
using System;

namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
	public class UIntList: VarList<uint>
	{
		public override uint EntriesAndBytesPerEntry(out uint entryBytes)
		{
			entryBytes = 4U;
			return (uint) this.Us.Count;
		}
		
		/// <summary>
		/// Writes only byteArray[0..3], so the caller's array must hold at least 4 bytes.
		/// </summary>
		public override void EntryToByte(uint keyIndex, ref byte[] byteArray)
		{
			byte[] bytes = BitConverter.GetBytes(this.Us[(int) keyIndex]);
			for (int i = 0; i < 4; i++)
			{
				byteArray[i] = bytes[i];
			}
		}
		
		public override void ByteToEntry(byte[] bytes)
		{
			this.Us.Add(BitConverter.ToUInt32(bytes, 0));
		}
	}
}
