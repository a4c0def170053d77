/*
 * Reads values back from a static double array laid out the way ExtraInfoArrayWritePackage writes
 * it, moving a cursor, NextReadElement, toward ElementsUsed. GetNextFloat skips slots that fall
 * inside the open and close delimiter bands, and the int, bool and string readers are built on it.
 * FindDelimiterAndSpoolToIt places the cursor on a section's open marker, and
 * ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot counts that section's data slots. All instances
 * share one DataArray.
 */
namespace SeltaVel.Core.Serialisation.AsDouble
{
    using System;
    using UnityEngine;

    public class ExtraInfoArrayReadPackage
    {
        public int ElementsUsed { get; private set; }

        public int NextReadElement { get; private set; }

        public static double[] DataArray = new double[DiskArrayBase.DATA_ARRAY_SIZE];


        public FromDisk Upgrade()
        {
            return new FromDisk(DataArray, this.ElementsUsed, this.NextReadElement);
        }

        public ExtraInfoArrayReadPackage(double[] DataArray)
        {
        }

        public ExtraInfoArrayReadPackage(int elementsUsed)
        {
            this.ElementsUsed    = elementsUsed;
            this.NextReadElement = 0;
        }


        /// <summary>
        /// Zeroes the shared array and rewinds the cursor; DataArray must be filled again
        /// afterwards, because cleared slots read back as 0.
        /// </summary>
        public void Clear(int NewElementsUsed)
        {
            Array.Clear(ExtraInfoArrayReadPackage.DataArray, 0, ExtraInfoArrayReadPackage.DataArray.Length);
            this.NextReadElement = 0;
            this.ElementsUsed    = NewElementsUsed;
        }

        public float GetNextFloat()
        {
            int next = this.NextReadElement;

            for (; next < this.ElementsUsed; next++)
            {
                double value = ExtraInfoArrayReadPackage.DataArray[this.NextReadElement++];

                // Marker slots are consumed and skipped, so a written value that happens to fall
                // inside either band is skipped in the same way.
                if (this.AnyOpen(value))
                {
                    continue;
                }

                if (this.AnyClose(value))
                {
                    continue;
                }

                return (float) value;
            }

            // Past the end, or when only markers remain, the result is 0.
            return 0;
        }

        private bool AnyOpen(double arrayValue)
        {
            // The band runs from DelimiterOpen through DelimiterOpen + 45, so it matches the open
            // marker of any type value up to 45.
            return arrayValue >= ExtraInfoArrayWritePackage.DelimiterOpen && arrayValue <= ExtraInfoArrayWritePackage.DelimiterOpen + 45f;
        }

        private bool AnyClose(double arrayValue)
        {
            return arrayValue >= ExtraInfoArrayWritePackage.DelimiterClose && arrayValue <= ExtraInfoArrayWritePackage.DelimiterClose + 45f;
        }


        public int GetNextInt()
        {
            return Mathf.RoundToInt(this.GetNextFloat());
        }

        public bool GetNextBool()
        {
            return this.GetNextInt() > 0;
        }


        /// <summary>
        /// Reads the layout that WriteNextString makes: a count slot, then one slot per code point,
        /// which ConvertFromUtf32 turns back into one or two chars.
        /// </summary>
        public string GetNextString()
        {
            int length = this.GetNextInt();
            string retVal = "";

            for (int iii = 0; iii < length; iii++)
            {
                retVal = retVal + char.ConvertFromUtf32(this.GetNextInt());
            }

            return retVal;
        }

        public void SkipFloat()
        {
            this.NextReadElement++;
        }

        public bool EndReached()
        {
            return this.NextReadElement >= this.ElementsUsed;
        }

        public bool FindDelimiterAndSpoolToIt(DelimiterType type, bool fromCurrentPosition = false)
        {
            int start = fromCurrentPosition ? this.NextReadElement : 0;

            for (int iii = start; iii < this.ElementsUsed; iii++)
            {
                if (ExtraInfoArrayReadPackage.DataArray[iii] == (ExtraInfoArrayWritePackage.DelimiterOpen + (int)type))
                {
                    // The cursor stops on the marker itself, and the next GetNextFloat skips past
                    // it.
                    this.NextReadElement = iii;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// If there is a delimiter of the type specified, returns the elements in the way.
        /// If there is not a delimiter of the type specified, returns the number of elements before the next delimiter or the
        /// end of the array if there are no delimiters
        /// </summary>
        public int ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(DelimiterType type, bool fromCurrentPosition = false)
        {
            int start = fromCurrentPosition ? this.NextReadElement : 0;

            int count = 0;

            // Slots before the cursor are skipped even when fromCurrentPosition is false. Markers
            // other than this type's close marker are passed over without being counted. For
            // example, slots [open 1, 3.0, 4.0, close 1, 9.0] with the cursor at 0 return 2.
            for (int iii = start; iii < this.ElementsUsed; iii++)
            {
                if (iii < this.NextReadElement)
                {
                    continue;
                }

                if (this.AnyOpen(ExtraInfoArrayReadPackage.DataArray[iii]))
                {
                    continue;
                }

                if (ExtraInfoArrayReadPackage.DataArray[iii] == (ExtraInfoArrayWritePackage.DelimiterClose + (int) type))
                {
                    break;
                }

                if (this.AnyClose(ExtraInfoArrayReadPackage.DataArray[iii]))
                {
                    continue;
                }

                count++;
            }

            return count;
        }
    }
}
