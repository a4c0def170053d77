/*
 * Returns a copy of bytes with newSize - elementCount zero bytes inserted right after the span
 * that starts at startElement. For example, with length 25, start 5, count 5 and newSize 8, the
 * result has length 28, bytes 10 to 12 are zero, and old bytes 10 to 24 move to 13 to 27.
 */
namespace SeltaVel.Core.Serialisation.Parameters.Prototypes
{
    public static class DataHelp
    {
        public static byte[] AddNewBytes(byte[] bytes, int startElement, int elementCount, int newSize)
        {
            int firstBitThatNeedsMoving = startElement + elementCount;
            int bytesToCreate = newSize - elementCount;

            byte[] newBytes = new byte[bytes.Length + bytesToCreate];

            int j = 0;

            for (int i = 0; i < newBytes.Length; i++)
            {
                if (i < firstBitThatNeedsMoving)
                {
                    newBytes[i] = bytes[j++];
                    continue;
                }

                if (bytesToCreate > 0)
                {
                    bytesToCreate--;
                    continue;
                }

                newBytes[i] = bytes[j++];
            }

            return newBytes;
        }
    }


}
