/*
 * Static helpers that write primitive values into a byte array at a given index and read them
 * back. One family packs unsigned integers little-endian into only as many bytes as they need,
 * with ElementsNeeded choosing that count; a legacy four-byte order is also provided. Another
 * family copies fixed-size BitConverter, Guid and UTF-8 encodings. Methods that take startindex by
 * ref advance it past what they wrote or read, so calls can be chained; the others leave the index
 * to the caller. No method checks bounds, so the target array must already be large enough.
 */
namespace SeltaVel.Core.Serialisation.Bytes
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    public static class ByteConversion
    {
        /// <summary>
        /// These are the thresholds 256^1 through 256^7. From b5 onward the UL suffix keeps the
        /// product 64-bit, since 256^4 does not fit in an int.
        /// </summary>
        private static ulong b2 = 256,
            b3 = 256*256,
            b4 = 256*256*256,
            b5 = 256UL*256*256*256,
            b6 = 256UL*256*256*256*256,
            b7 = 256UL*256*256*256*256*256,
            b8 = 256UL*256*256*256*256*256*256;

        /// <summary>
        /// Returns how many bytes the value needs. For example, 255 needs 1, both 256 and 300 need
        /// 2, 70000 needs 3, and anything at or above 256^7 needs 8. Zero needs 1.
        /// </summary>
        public static int ElementsNeeded(ulong integer)
        {
            if (integer >= b2)
            {
                if (integer >= b3)
                {
                    if (integer >= b4)
                    {
                        if (integer >= b5)
                        {
                            if (integer >= b6)
                            {
                                if (integer >= b7)
                                {
                                    if (integer >= b8)
                                    {
                                        return 8;
                                    }

                                    return 7;
                                }

                                return 6;
                            }

                            return 5;
                        }

                        return 4;
                    }

                    return 3;
                }

                return 2;
            }

            return 1;
        }

        /// <summary>
        /// Writes the low elements bytes, least significant first, and any higher bytes are lost;
        /// for example, 300 with elements 1 stores 44. Values of elements above 4 act as 4, and 0
        /// still writes one byte.
        /// </summary>
        public static void ConvertIn(byte[] bytes, uint startindex, byte elements, uint intValue)
        {
            bytes[startindex] = (byte) intValue;

            if (elements >= 2)	
            {
                bytes[startindex + 1] = (byte) (intValue >> 8);
					
                if (elements >= 3)	
                {
                    bytes[startindex +  2] = (byte) (intValue >> 16);
                    if (elements >=  4)	
                    {
                        bytes[startindex + 3] = (byte) (intValue >> 24);
                    }	
                }	
            }
        }

        /// <summary>
        /// Stores the low 16 bits in bytes 2 and 3 and the high 16 bits in bytes 0 and 1, with each
        /// half written low byte first. For example, 0x11223344 becomes 22 11 44 33.
        /// </summary>
        public static void ConvertInLegacyElements(byte[] bytes, uint startindex, uint intValue)
        {
            bytes[startindex + 2] = (byte) intValue;
            bytes[startindex + 3] = (byte) (intValue >> 8);
            bytes[startindex]     = (byte) (intValue >> 16);
            bytes[startindex + 1] = (byte) (intValue >> 24);
        }

        /// <summary>
        /// Uses the same little-endian packing as ConvertIn but allows up to eight bytes, matching
        /// the counts that ElementsNeeded returns.
        /// </summary>
        public static void ConvertInAnUnsignedInt(byte[] bytes, uint startindex, byte elements, ulong intValue)
        {
            bytes[startindex] = (byte)intValue;

            if (elements >= 2)  
            {
                bytes[startindex + 1] = (byte)(intValue >> 8);

                if (elements >= 3)  
                {
                    bytes[startindex + 2] = (byte)(intValue >> 16);
                    if (elements >= 4)  
                    {
                        bytes[startindex + 3] = (byte)(intValue >> 24);


                        if (elements >= 5)  
                        {
                            bytes[startindex + 4] = (byte)(intValue >> 32);
                            if (elements >=  6) 
                            {
                                bytes[startindex + 5] = (byte)(intValue >> 40);
                                if (elements >= 7)  
                                {
                                    bytes[startindex + 6] = (byte)(intValue >> 48);
                                    if (elements >= 8)  
                                    {
                                        bytes[startindex + 7] = (byte)(intValue >> 56);
                                    }   
                                }   
                            }   
                        }   




                    }   
                }   
            }
        }

        /// <summary>
        /// Mirror of ConvertIn: bytes 2C 01 with elements 2 give 0x2C + (0x01 &lt;&lt; 8) = 300.
        /// Bytes beyond elements are ignored.
        /// </summary>
        public static uint ConvertOut(byte[] bytes, uint startindex, byte elements)
        {
            uint add;
            uint intValue;

            add = bytes[startindex];
            intValue = add;

            if (elements >= 2)	
            {
                add = bytes[startindex + 1];
                intValue += add << 8;
					
                if (elements >= 3)	
                {
                    add = bytes[startindex +  2];
                    intValue += add << 16;
						
                    if (elements >=  4)	
                    {
                        add = bytes[startindex + 3];
                        intValue += add << 24;
                    }	
                }	
            }

            return intValue;
        }

        /// <summary>
        /// Reverses ConvertInLegacyElements, so 22 11 44 33 reads back as 0x11223344.
        /// </summary>
        public static uint ConvertOutLegacyElements(byte[] bytes, uint startindex)
        {
            uint intValue;
            uint add;

            add = bytes[startindex + 2];
            intValue = add;

            add = bytes[startindex + 3];
            intValue += add << 8;

            add = bytes[startindex];
            intValue += add << 16;

            add = bytes[startindex + 1];
            intValue += add << 24;    

            return intValue;
        }

        public static ulong ConvertOutAnUnsignedInt(byte[] bytes, uint startindex, byte elements)
        {
            // add is a ulong so that shifts of 32 or more keep their bits. C# masks the shift
            // count of a 32-bit operand to five bits, so a uint would not give the intended value.
            ulong add;
            ulong intValue;

            add = bytes[startindex];
            intValue = add;

            if (elements >= 2)  
            {
                add = bytes[startindex + 1];
                intValue += add << 8;

                if (elements >= 3)  
                {
                    add = bytes[startindex + 2];
                    intValue += add << 16;

                    if (elements >= 4)  
                    {
                        add = bytes[startindex + 3];
                        intValue += add << 24;

                        if (elements >= 5)  
                        {
                            add = bytes[startindex + 4];
                            intValue += add << 32;
                            if (elements >= 6)  
                            {
                                add = bytes[startindex + 5];
                                intValue += add << 40;
                                if (elements >= 7)  
                                {
                                    add = bytes[startindex + 6];
                                    intValue += add << 48;
                                    if (elements >= 8)  
                                    {
                                        add = bytes[startindex + 7];
                                        intValue += add << 56;
                                    }   
                                }   
                            }   
                        }   
                    }   
                }   
            }

            return intValue;
        }

        public static void ConvertIn(byte[] bytes, uint startindex, bool b)
        {
            bytes[startindex] = (byte) (b ? 1 : 0);
        }

        /// <summary>
        /// Any nonzero byte reads as true, not only the 1 that ConvertIn writes.
        /// </summary>
        public static bool ConvertOut(byte[] bytes, uint startindex)
        {
            
            var v = bytes[startindex];

            return v >= 1;
        }

        public static void ConvertInFloat(byte[] bytes, uint startindex, float floatValue)
        {
            // BitConverter uses the machine's byte order, so these fixed-size values round-trip
            // between machines of the same endianness. The index is not advanced.
            byte[] bvalue = BitConverter.GetBytes(floatValue);

            bytes[startindex]       = bvalue[0];
            bytes[startindex + 1]   = bvalue[1];
            bytes[startindex + 2]   = bvalue[2];
            bytes[startindex + 3]   = bvalue[3];
        }

        public static float ConvertOutFloat(byte[] bytes, uint startIndex)
        {
            return BitConverter.ToSingle(bytes, (int)startIndex);
        }

        /// <summary>
        /// Advances startindex by 8 through the ref parameter, ready for the next value.
        /// </summary>
        public static void ConvertInDouble(byte[] bytes, ref uint startindex, double doubleValue)
        {
            byte[] bvalue = BitConverter.GetBytes(doubleValue);

            for (int iii = 0; iii < bvalue.Length; iii++)
            {
                bytes[startindex++] = bvalue[iii];
            }
        }

        public static double ConvertOutDouble(byte[] bytes, ref uint startIndex)
        {
            double d = BitConverter.ToDouble(bytes, (int)startIndex);
            // Keeps the index in step with ConvertInDouble.
            startIndex += 8u;
            return d;
        }

        public static void ConvertInInt32(byte[] bytes, uint startindex, Int32 intValue)
        {
            byte[] bvalue = BitConverter.GetBytes(intValue);

            bytes[startindex]       = bvalue[0];
            bytes[startindex + 1]   = bvalue[1];
            bytes[startindex + 2]   = bvalue[2];
            bytes[startindex + 3]   = bvalue[3];
        }

        public static Int32 ConvertOutInt32(byte[] bytes, uint startIndex)
        {
            return BitConverter.ToInt32(bytes, (int)startIndex);
        }

        public static void ConvertInUInt64(byte[] bytes, uint startindex, UInt64 intValue)
        {
            byte[] bvalue = BitConverter.GetBytes(intValue);

            bytes[startindex]       = bvalue[0];
            bytes[startindex + 1]   = bvalue[1];
            bytes[startindex + 2]   = bvalue[2];
            bytes[startindex + 3]   = bvalue[3];
            bytes[startindex + 4]   = bvalue[4];
            bytes[startindex + 5]   = bvalue[5];
            bytes[startindex + 6]   = bvalue[6];
            bytes[startindex + 7]   = bvalue[7];
        }

        public static UInt64 ConvertOutUInt64(byte[] bytes, uint startIndex)
        {
            return BitConverter.ToUInt64(bytes, (int)startIndex);
        }

        public static void ConvertInInt64(byte[] bytes, uint startindex, Int64 intValue)
        {
            byte[] bvalue = BitConverter.GetBytes(intValue);

            bytes[startindex]       = bvalue[0];
            bytes[startindex + 1]   = bvalue[1];
            bytes[startindex + 2]   = bvalue[2];
            bytes[startindex + 3]   = bvalue[3];
            bytes[startindex + 4]   = bvalue[4];
            bytes[startindex + 5]   = bvalue[5];
            bytes[startindex + 6]   = bvalue[6];
            bytes[startindex + 7]   = bvalue[7];
        }

        public static Int64 ConvertOutInt64(byte[] bytes, uint startIndex)
        {
            return BitConverter.ToInt64(bytes, (int)startIndex);
        }

        public static void ConvertInGuid(byte[] bytes, ref uint startindex, Guid guidValue)
        {
            // ToByteArray gives 16 bytes, which new Guid(byte[]) in ConvertOutGuid rebuilds into
            // the same value.
            byte[] bvalue = guidValue.ToByteArray();

            for (int iii = 0; iii < bvalue.Length; iii++)
            {
                bytes[startindex++] = bvalue[iii];
            }
        }

        public static Guid ConvertOutGuid(byte[] bytes, ref uint startIndex)
        {
            byte[] array = new byte[16];

            for (uint iii = 0; iii < 16; iii++)
            {
                array[iii] = bytes[startIndex++];
            }

            return new Guid(array);
        }

        public static void ConvertInBytes(byte[] bytes, ref uint startindex, byte[] newBytes)
        {
            for (int iii = 0; iii < newBytes.Length; iii++)
            {
                bytes[startindex++] = newBytes[iii];
            }
        }

        /// <summary>
        /// Same as the array overload, but accepts any IList, such as a List&lt;byte&gt;.
        /// </summary>
        public static void ConvertInBytes(byte[] bytes, ref uint startindex, IList<byte> newBytes)
        {
            for (int iii = 0; iii < newBytes.Count; iii++)
            {
                bytes[startindex++] = newBytes[iii];
            }
        }

        /// <summary>
        /// Reads exactly newBytes.Length bytes, so the caller must size newBytes to the expected
        /// count.
        /// </summary>
        public static void ConvertOutBytes(byte[] bytes, ref uint startindex, byte[] newBytes)
        {
            for (int iii = 0; iii < newBytes.Length; iii++)
            {
                newBytes[iii] = bytes[startindex++];
            }
        }

        /// <summary>
        /// length counts UTF-8 bytes, not characters, and the index moves past those bytes.
        /// </summary>
        public static string ConvertOutString(byte[] bytes, ref uint startIndex, uint length)
        {
            string retVal = Encoding.UTF8.GetString(bytes, (int) startIndex, (int) length);
            startIndex = startIndex + length;

            return retVal;
        }

        /// <summary>
        /// No length prefix is written, so the caller must store the byte count itself for
        /// ConvertOutString to use.
        /// </summary>
        public static void ConvertInString(byte[] bytes, ref uint startIndex, string str)
        {
            var strBytes = Encoding.UTF8.GetBytes(str);
            ConvertInBytes(bytes, ref startIndex, strBytes);
        }
    }
}
