/*
 * Copies the first cursor bytes of one shared static buffer, either into a new array or into a
 * string built by Strings.DecodeFunction.
 */
namespace SeltaVel.Core.Serialisation.AsDouble
{
    public static class ByteStore
    {
        public static byte[] MegaBytes = new byte[10000000];

        public static byte[] Truncate(int cursor)
        {
            // A negative cursor fails here, and a cursor above the buffer's 10000000 bytes fails
            // in the copy below.
            var truncated = new byte[cursor];
            System.Array.Copy(MegaBytes, truncated, cursor);
            return truncated;
        }

        public static byte[] Truncate(uint cursor)
        {
            var truncated = new byte[cursor];
            System.Array.Copy(MegaBytes, truncated, cursor);
            return truncated;
        }

        public static string TruncateAsBase64(int cursor) => Core.Help.Strings.DecodeFunction(MegaBytes, 0, cursor);

        public static string TruncateAsBase64(uint cursor) => Core.Help.Strings.DecodeFunction(MegaBytes, 0, (int) cursor);
    }
}
