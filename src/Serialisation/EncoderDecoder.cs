/*
 * Packs up to four 8-bit values into one 32-bit int and reads them back. EncodeFloat scales a
 * float in [minValue, maxValue] to 0..255 before storing it, and DecodeFloat reverses that
 * scaling. GetEncodedInt32 and the int constructor move the four bytes to and from an int.
 */
using System;

namespace SeltaVel.Core.Serialisation
{
    public class EncoderDecoder
    {
        private byte[] _bytes = new byte[4];

        public EncoderDecoder()
        {

        }

        public EncoderDecoder(int int32ToDecode)
        {
            _bytes = BitConverter.GetBytes(int32ToDecode);
        }

        public void EncodeFloat(float myFloat, float minValue, float maxValue, int position)
        {
            // Truncates toward zero, so with min 0 and max 1 a value of 0.5 gives 127.5 and stores
            // 127. A value outside the range gives a result outside 0..255, and EncodeUint8
            // throws.
            int myInt = (int)((myFloat - minValue) / (maxValue - minValue) * 255f);
            EncodeUint8(myInt, position);
        }

        public void EncodeUint8(int a, int position)
        {
            if (a > 255 || a < 0)
            {
                throw new ArithmeticException("Must be > 0 and < 255");
            }
            if (position < 0 || position > 3)
            {
                throw new ArithmeticException("Must be [0,1,2,3]");
            }

            var local = BitConverter.GetBytes(a);

            _bytes[position] = local[0];
        }

        public int GetEncodedInt32()
        {
            return BitConverter.ToInt32(_bytes, 0);
        }

        public int DecodeUint8(int position)
        {
            if (position < 0 || position > 3)
            {
                throw new ArithmeticException("Must be [0,1,2,3]");
            }

            var local = new byte[4];
            // Only the first byte is set, so on a little-endian machine the result is the stored
            // value in 0..255.
            local[0] = _bytes[position];

            var decodedInt = BitConverter.ToInt32(local, 0);
            return decodedInt;
        }

        public float DecodeFloat(float minValue, float maxValue, int position)
        {
            float myInt = DecodeUint8(position);
            return myInt / 255f * (maxValue - minValue) + minValue;
        }
    }
}
