/*
 * Packs three grid coordinates and an object number into one integer key.
 */
namespace SeltaVel.Core.Id
{
    public static class PositionToUniqueId
    {
        public static long GenAnId(int xIn, int yIn, int zIn, int objectIdIn)
        {
            long x = (long)xIn;
            long y = (long)yIn;
            long z = (long)zIn;
            long objectId = (long)objectIdIn;

            // Uses decimal packing, e.g. x=5, y=2, z=1, objectId=3 gives 5+2000+1000000+3000000000
            // = 3001002005. The fields stay separate only while x, y and z lie in 0..999.
            long    result = x + 1000 * y + 1000000 * z + 1000000000 * objectId;

            return result;
        }

        public static ulong GenAnUnsignedId(int xIn, int yIn, int zIn, uint objectIdIn)
        {
            ulong positionBase = 2000;      //number of positions to negative/postive 
            ulong positiveX = (ulong)xIn;
            ulong positiveY = (ulong)yIn;
            ulong positiveZ = (ulong)zIn;

            if(xIn < 0) {
                // Converting a negative int to ulong wraps, and adding 2000 wraps it back, so -1
                // becomes 1999.
                positiveX = positionBase + (ulong)xIn;
            }
            if(yIn < 0) {
                positiveY = positionBase + (ulong)yIn;
            }
            if(zIn < 0) {
                positiveZ = positionBase + (ulong)zIn;
            }

            ulong objectId = (ulong)objectIdIn;

            // Uses base 2000, e.g. x=-1, y=3, z=0, objectId=2 gives 1999+6000+0+16000000000 =
            // 16000007999.
            ulong    result = positiveX + positionBase*positiveY + positionBase*positionBase*positiveZ + positionBase*positionBase*positionBase*objectId;

            return result;
        }
    }
}
