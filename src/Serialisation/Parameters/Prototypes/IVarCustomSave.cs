namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    /// <summary>
    /// This is a specialised save structure for really big or inifinite var classes like magazines. The default Var save makes array for each var which cannot be infinite.
    /// </summary>
    public interface IVarCustomSave
    {
        /// <summary>
        /// Loading goes PrepareForLoading, then ByteToEntry for each entry, then AfterLoading.
        /// </summary>
        void PrepareForLoading();

        /// <summary>
        /// Returns the entry count with bytes per entry as an out value; 10 entries of 4 bytes need
        /// 40 bytes.
        /// </summary>
        uint EntriesAndBytesPerEntry(out uint entryBytes);

        /// <summary>
        /// The array is passed by ref, so an implementation can replace it as well as fill it.
        /// </summary>
        void EntryToByte(uint keyIndex, ref byte[] byteArray);

        void ByteToEntry(byte[] bytes);

        void AfterLoading();
    }
}
