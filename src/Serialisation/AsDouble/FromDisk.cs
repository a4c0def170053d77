using System;
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Core.Serialisation.AsDouble
{
    /// <summary>
    /// Reads records written by ToDisk, each laid out as id, element count, then that many values.
    /// Lookups scan forward from NextReadElement and stop at the first open or close delimiter, so
    /// a read only sees the current section.
    /// </summary>
    public class FromDisk : IFromDisk
    {
        public int ElementsUsed { get; private set; }

        public int NextReadElement { get; private set; }

        public bool LoadWithoutState { get; private set; }

        private int _autoId;
        /// <summary>
        /// Shared by every instance. GetForBlockIndex and the array constructor overwrite it, so
        /// two readers alive at once read the same data.
        /// </summary>
        public static double[] Array = new double[DiskArrayBase.DATA_ARRAY_SIZE];

        public FromDisk(int elementsUsed)
        {
            ElementsUsed = elementsUsed;
            NextReadElement = 0;
        }

        public FromDisk(double[] array, int elementsUsed, int nextReadElement)
        {
            Array = array;
            ElementsUsed = elementsUsed;
            NextReadElement = nextReadElement;
        }

        public float GetNextFloat()
        {
            // Auto ids count up from zero and match the order of the ToDisk auto-id writes.
            // SkipFloat keeps the count in step when a value is not read.
            return GetNextFloat(_autoId++);
        }

        public float GetNextFloat(int id)
        {
            return GetNextFloat(id, 0f);
        }

        public float GetNextFloat(int id, float def)
        {
            return (float) GetNextDouble(id, def);
        }

        public double GetNextDouble(int id)
        {
            return GetNextDouble(id, 0f);
        }

        public double GetNextDouble(int id, double def)
        {
            int index;

            // If the id is not found before a delimiter or the end, the default is returned, so
            // missing fields load as the default.
            return !startInfo(id, out index) ? def : Array[index + 2];
        }

        public int GetNextInt(int id)
        {
            // The value is rounded rather than truncated, so a stored 2.9999 reads back as 3.
            return (int) Math.Round(GetNextDouble(id));
        }

        public bool GetNextBool(int id)
        {
            return GetNextInt(id) > 0;
        }

        public string GetNextString(int id)
        {
            int index;

            if (!startInfo(id, out index))
            {
                return "";
            }
            else
            {
                // For strings the count slot holds the number of code points, and each following
                // element is one UTF-32 value.
                var size = Array[index + 1];
                var str = "";

                for (var i = 0; i < size; i++)
                {
                    str += Char.ConvertFromUtf32((int)Array[index + 2 + i]);
                }

                return str;
            }
        }

        public Guid GetNextGuid(int id)
        {
            int index;

            if (!startInfo(id, out index))
            {
                return Guid.Empty;
            }
            else
            {
                // A Guid is always stored as four ints. This matches the count of 4 written by
                // WriteNextGuid.
                var size = 4;
                var ints = new int[size];

                for (var i = 0; i < size; i++)
                {
                    ints[i] = (int)Array[index + 2 + i];
                }

                return ints.IntsToGuid();
            }
        }

        //Look for the id we want.
        //If find and the data isn't a delimiter, just return (out is the actuall point).
        //If we hit a delimiter, return false.
        //If overrun... return false.
        // ReSharper disable once RedundantAssignment
        private bool startInfo(int id, out int index)
        {
            // Only a local copy of the cursor advances, so reading by id never moves
            // NextReadElement. Reads can therefore come in any order within a section.
            var nextReadElement = NextReadElement; //Loaders could be nested (for portability) so can't just use "this.nextread..."

            int size;
            // Each step skips the id slot, the count slot and the payload. For example, a string
            // of 3 at i=10 moves the scan to i=15.
            for (var i = nextReadElement; i < ElementsUsed - 1; i += (1 + size + 1))
            {
                // A count below 1 is treated as 1, so a record whose count is zero still skips one
                // payload slot.
                size = Mathf.Max(1, (int)Array[i + 1]); // Expect 1 arg minimum

                // Delimiters are single elements with no count. This check must run before the id
                // compare so an id can never match a delimiter value.
                if (AnyOpen(Array[i]) || AnyClose(Array[i]))
                {
                    index = -1;
                    return false;
                }

                if ((int)Array[i] == id)
                {
                    index = i; //+2 is the access value
                    return true;
                }
            }

            index = -1;
            return false;
        }

        public int GetNextInt(int id, int def)
        {
            return (int)Math.Round(GetNextDouble(id, def));
        }

        public bool GetNextBool(int id, bool def)
        {
            return GetNextInt(id, def ? 1 : 0) > 0;
        }

        // Check if the db is currently on an array open delimiter
        private bool AnyOpen(double arrayValue)
        {
            // Any value from DelimiterOpen to DelimiterOpen+100 counts as an open marker. Section
            // types are therefore expected to stay within 0 to 100.
            return arrayValue >= ToDisk.DelimiterOpen && arrayValue <= ToDisk.DelimiterOpen + 100;
        }

        // Check if the db is currently on an array close delimier
        private bool AnyClose(double arrayValue)
        {
            return arrayValue >= ToDisk.DelimiterClose && arrayValue <= ToDisk.DelimiterClose + 100;
        }

        public void SkipFloat()
        {
            _autoId++;
        }

        public bool EndReached()
        {
            return NextReadElement >= ElementsUsed;
        }

        /// <summary>
        /// Move along the array until we find the desired delimiter and get to read the elements you want next.
        /// </summary>
        /// <param name="type">The delimiter you want to look for.</param>
        /// <returns>Did you find it?</returns>
        public bool FindDelimiterAndSpoolToIt(object type)
        {
            return FindDelimiterAndSpoolToIt((int) type);
        }

        /// <summary>
        /// Move along the array until we find the desired delimiter and get to read the elements you want next.
        /// </summary>
        /// <param name="type">The delimiter you want to look for.</param>
        /// <returns>Did you find it?</returns>
        public bool FindDelimiterAndSpoolToIt(int type)
        {
            // The search always starts at element 0, not at the cursor. The first matching open
            // marker in the data wins.
            for (var i = 0; i < ElementsUsed; i++)
            {
                if (Array[i] == ToDisk.DelimiterOpen + type)
                {
                    // The cursor lands just past the marker, on the first record of the section.
                    NextReadElement = i + 1;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Starting from "pos", count the number of "data chunks" which are seperated by open/close
        /// delimiters. e.g.
        /// 
        /// 1. Start from "Get me the vehicle array"
        /// 2. Count the number of vehicles until we find the delmitier "VehicleArrayClose" or the end of the array.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(object type)
        {
            return ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot((int) type);
        }

        /// <summary>
        /// Starting from "pos", count the number of "data chunks" which are seperated by open/close
        /// delimiters. e.g.
        /// 
        /// 1. Start from "Get me the vehicle array"
        /// 2. Count the number of vehicles until we find the delmitier "VehicleArrayClose" or the end of the array.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int ElementsToDelimiterIfThereIsOneOrEndOfArrayIfNot(int type)
        {
            var count = 0;

            // Stray open markers are stepped over one element at a time. Only the close marker for
            // this type ends the count; other closes are skipped.
            for (var i = NextReadElement; i < ElementsUsed;)
            {
                if (AnyOpen(Array[i]))
                {
                    i++;
                }
                else if (Array[i] == ToDisk.DelimiterClose + type)
                {
                    break;
                }
                else if (AnyClose(Array[i]))
                {
                    // Unexpected but just continue
                    i++;
                }
                else
                {
                    var size = Mathf.Max(1, (int)Array[i + 1]); // Expect 1 arg minimum
                    i += (1 + size + 1);
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// data is a list of blocks, each laid out as document id, element count, then the
        /// elements. Every block scanned before the match is copied into the shared Array too, but
        /// only the matching block's length is returned.
        /// </summary>
        public static FromDisk GetForBlockIndex(double[] data, int blockIndexDesired, bool loadWithoutState)
        {
            if (data == null || data.Length == 0)
            {
                // Null or empty data gives a reader with zero elements, so every read returns its
                // default.
                return new FromDisk(0) { LoadWithoutState = loadWithoutState };
            }

            var length = data.Length;
            var i = 0;
            var size = 0;

            while (i < length)
            {
                var documentId = (int)data[i++];
                var elements = (int)data[i++];
                for (var j = 0; j < elements; j++)
                {
                    Array[j] = data[i + j];
                }

                i += elements;

                if (documentId == blockIndexDesired)
                {
                    return new FromDisk(elements) { LoadWithoutState = loadWithoutState };
                }
            }

            // size is never changed, so when no block matches, the reader has zero elements.
            return new FromDisk(size) { LoadWithoutState = loadWithoutState };
        }
    }
}
