/*
 * Appends floats, ints, bools, strings and delimiter markers to a static double array that every
 * instance shares, advancing the ElementsUsed counter once per slot. Every writer checks capacity
 * first and silently drops the value when the array is full. Open and close markers are one of the
 * two delimiter bases plus the type's integer value, and the read side recognises them by band.
 */
using System;

namespace SeltaVel.Core.Serialisation.AsDouble
{

    public class ExtraInfoArrayWritePackage
    {
        public Incrementor ElementsUsed { get; private set; }

        public static double[] DataArray = new double[DiskArrayBase.DATA_ARRAY_SIZE];

        /// <summary>
        /// The read package compares slots against these same fields, so both sides must see equal
        /// values.
        /// </summary>
        public static float DelimiterOpen  = 8787878;
        public static float DelimiterClose = 9797979;

        public ExtraInfoArrayWritePackage()
        {
            this.ElementsUsed = new Incrementor();
        }

        public ToDisk Upgrade()
        {
            ToDisk package = new ToDisk(ExtraInfoArrayWritePackage.DataArray, this.ElementsUsed);
            ToDisk.Array = ExtraInfoArrayWritePackage.DataArray;
            return package;
        }

        public void Clear()
        {
            // Zeroes every slot, so slots passed over by SkipFloat later hold 0.
            Array.Clear(ExtraInfoArrayWritePackage.DataArray, 0, ExtraInfoArrayWritePackage.DataArray.Length);
            this.ElementsUsed.Value = 0;
        }

        public void WriteNextFloat(float f)
        {
            if ((int) this.ElementsUsed >= ExtraInfoArrayWritePackage.DataArray.Length)
            {
                return;
            }

            ExtraInfoArrayWritePackage.DataArray[this.ElementsUsed.Inc] = f;
        }

        public void WriteNextBool(bool b)
        {
            if ((int) this.ElementsUsed >= ExtraInfoArrayWritePackage.DataArray.Length)
            {
                return;
            }

            ExtraInfoArrayWritePackage.DataArray[this.ElementsUsed.Inc] = b ? 1 : 0;
        }

        public void WriteNextInt(int i)
        {
            if ((int) this.ElementsUsed >= ExtraInfoArrayWritePackage.DataArray.Length)
            {
                return;
            }

            ExtraInfoArrayWritePackage.DataArray[this.ElementsUsed.Inc] = i;
        }

        public void WriteNextString(string str)
        {
            // str.Length counts UTF-16 units, which is at least the number of code points written,
            // so the check covers the count slot plus the characters. A string that fails the
            // check is dropped whole.
            if ((int) this.ElementsUsed + str.Length + 1 >= ExtraInfoArrayWritePackage.DataArray.Length)
            {
                return;
            }

            int lengthIndex = this.ElementsUsed.Inc;

            for (int iii = 0; iii < str.Length; iii++)
            {
                // At a high surrogate, ConvertToUtf32 reads the pair as one code point and the
                // index then skips the low half, so a character outside the BMP takes one slot.
                ExtraInfoArrayWritePackage.DataArray[this.ElementsUsed.Inc] = char.ConvertToUtf32(str, iii);

                if (char.IsHighSurrogate(str[iii]))
                {
                    iii++;
                }
            }

            // The count slot receives the number of slots filled after it. For example, "aé" fills
            // two slots after lengthIndex, so 2 is stored.
            ExtraInfoArrayWritePackage.DataArray[lengthIndex] = this.ElementsUsed - lengthIndex - 1;
        }

        public void SkipFloat()
        {
            if ((int) this.ElementsUsed >= ExtraInfoArrayWritePackage.DataArray.Length)
            {
                return;
            }

            int skipped = this.ElementsUsed.Inc;
        }

        public void AddDelimiterOpen(DelimiterType type)
        {
            if ((int) this.ElementsUsed >= ExtraInfoArrayWritePackage.DataArray.Length)
            {
                return;
            }

            // A marker is stored as DelimiterOpen + (int)type; for example, type 3 gives
            // DelimiterOpen + 3.
            ExtraInfoArrayWritePackage.DataArray[this.ElementsUsed.Inc] = ExtraInfoArrayWritePackage.DelimiterOpen + ((float) type);
        }

        public void AddDelimiterClose(DelimiterType type)
        {
            if ((int) this.ElementsUsed >= ExtraInfoArrayWritePackage.DataArray.Length)
            {
                return;
            }

            ExtraInfoArrayWritePackage.DataArray[this.ElementsUsed.Inc] = ExtraInfoArrayWritePackage.DelimiterClose + ((float)type);
        }
    }
}
