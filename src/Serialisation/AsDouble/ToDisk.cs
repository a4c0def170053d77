/*
 * Serialises values into a flat double array as records of an id, an element count and then the
 * values. Open and close delimiters are single elements holding a marker base plus a type. The
 * cursor is an Incrementor that advances as elements are written. Writes that would not fit are
 * silently dropped.
 */
using System;
using System.Linq;
using SeltaVel.Core.Help;
using UnityEngine;

namespace SeltaVel.Core.Serialisation.AsDouble
{
    public class ToDisk : IToDisk
    {
        /// <summary>
        /// This array is static and shared by every ToDisk instance, so instances write into the
        /// same storage.
        /// </summary>
        public static double[] Array = new double[DiskArrayBase.DATA_ARRAY_SIZE];
        public Incrementor ElementsUsed { get; private set; }
        /// <summary>
        /// The open and close markers are offset by the type, so a delimiter element holds the base
        /// plus the type. Readers treat anything within 100 above a base as a delimiter.
        /// </summary>
        public static float DelimiterOpen = 8787878;
        public static float DelimiterClose = 9797979;

        /// <summary>
        /// The auto-id counter is shared by all the auto-id overloads, so the order of calls across
        /// types decides each id.
        /// </summary>
        private int _autoId;

        public ToDisk()
        {
            ElementsUsed = new Incrementor();
        }

        /// <summary>
        /// Assigning here replaces the static array for every ToDisk, and the given Incrementor is
        /// kept and advanced by reference.
        /// </summary>
        public ToDisk(double[] array, Incrementor elementsUsed)
        {
            Array = array;
            ElementsUsed = elementsUsed;
        }

        public void WriteNextDouble(int id, double d)
        {
            // A record takes three elements, so ElementsUsed must be at most Length minus 3. For
            // example, with Length 10, a record still fits at 7 and fills elements 7, 8 and 9.
            if (ElementsUsed < Array.Length - 2)
            {
                Array[ElementsUsed.Inc] = id;
                Array[ElementsUsed.Inc] = 1;
                Array[ElementsUsed.Inc] = d;
            }
        }

        public void WriteNextFloat(int id, float f)
        {
            if (ElementsUsed < Array.Length - 2)
            {
                Array[ElementsUsed.Inc] = id;
                Array[ElementsUsed.Inc] = 1;
                // The float is widened to a double when stored.
                Array[ElementsUsed.Inc] = f;
            }
        }

        public void WriteNextBool(int id, bool b)
        {
            if (ElementsUsed < Array.Length - 2)
            {
                Array[ElementsUsed.Inc] = id;
                Array[ElementsUsed.Inc] = 1;
                // A bool is stored as 1 or 0.
                Array[ElementsUsed.Inc] = b ? 1 : 0;
            }
        }

        public void WriteNextInt(int id, int i)
        {
            if (ElementsUsed < Array.Length - 2)
            {
                Array[ElementsUsed.Inc] = id;
                Array[ElementsUsed.Inc] = 1;
                Array[ElementsUsed.Inc] = i;
            }
        }

        public void WriteNextString(int id, string str)
        {
            // The space check counts UTF-16 units, which are never fewer than the code points
            // actually written.
            if (ElementsUsed + str.Length + 2 < Array.Length)
            {
                Array[ElementsUsed.Inc] = id;
                // This slot is reserved for the count and filled once the code points are written.
                var countIndex = ElementsUsed.Inc;

                for (var i = 0; i < str.Length; i++)
                {
                    // One UTF-32 value per code point, so a surrogate pair takes one element.
                    Array[ElementsUsed.Inc] = Char.ConvertToUtf32(str, i);

                    // The low surrogate has already been consumed by ConvertToUtf32, so it is
                    // skipped.
                    if (Char.IsHighSurrogate(str[i]))
                    {
                        i++;
                    }
                }

                // For example, "ab" with the count slot at k leaves the cursor at k+3, so the
                // count stored is 2.
                Array[countIndex] = ElementsUsed - countIndex - 1;
            }
        }

        public void WriteNextGuid(int id, Guid guid)
        {
            // A Guid takes the id, the count 4 and four ints.
            if (ElementsUsed + 4 + 2 < Array.Length)
            {
                var ints = guid.GuidToInts();

                Array[ElementsUsed.Inc] = id;
                Array[ElementsUsed.Inc] = 4;

                for (var i = 0; i < ints.Length; i++)
                {
                    Array[ElementsUsed.Inc] = ints[i];
                    // Each stored element is read back and compared with its int, and an exception
                    // is thrown if they differ.
                    if (Array[ElementsUsed - 1] != ints[i]) throw new Exception("Precision not good enough to store this");
                }
            }
        }

        /// <summary>
        /// Write next number, starting from 1.
        /// </summary>
        public void WriteNextDouble(double f)
        {
            // Each call takes the next auto-id; there is no Guid overload here.
            WriteNextDouble(_autoId++, f);
        }

        public void WriteNextFloat(float f)
        {
            WriteNextFloat(_autoId++, f);
        }

        public void WriteNextBool(bool b)
        {
            WriteNextBool(_autoId++, b);
        }

        public void WriteNextInt(int i)
        {
            WriteNextInt(_autoId++, i);
        }

        public void WriteNextString(string str)
        {
            WriteNextString(_autoId++, str);
        }

        public void AddDelimiterOpen(object type)
        {
            AddDelimiterOpen((int) type);
        }

        public void AddDelimiterOpen(int type)
        {
            // A delimiter takes a single element and has no id or count.
            if (ElementsUsed < Array.Length)
            {
                Array[ElementsUsed.Inc] = DelimiterOpen + type;
            }
        }

        public void AddDelimiterClose(object type)
        {
            AddDelimiterClose((int) type);
        }

        public void AddDelimiterClose(int type)
        {
            if (ElementsUsed < Array.Length)
            {
                Array[ElementsUsed.Inc] = DelimiterClose + type;
            }
        }
    }
}
