using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

namespace SeltaVel.Core.JsonPlus
{
    /// <summary>
    ///     A class that lets you find text within json with great speed. Not needed for small objects at all
    /// </summary>
    public class QuickFinder : IDisposable
    {
        private readonly StreamReader _streamReader;

        private List<char> _buffer;

        public QuickFinder(string filePath)
        {
            _streamReader = new StreamReader(filePath);
            _buffer = new List<char>();
        }

        public void Dispose()
        {
            _streamReader.Dispose();
        }

        ~QuickFinder()
        {
            try
            {
                Dispose();
            }
            catch
            {
            }
        }

        private bool ReadChar(int index, out char c)
        {
            while (true)
            {
                if (_buffer.Count <= index)
                {
                    int next = _streamReader.Read();

                    if (next == -1)
                    {
                        c = '\0';
                        return false;
                    }

                    _buffer.Add((char) next);
                }
                else
                {
                    c = _buffer[index];
                    return true;
                }
            }
        }

        private char ReadChar(int index)
        {
            ReadChar(index, out char ret);
            return ret;
        }

        /// <summary>
        ///     Returns the index of the start of the target substring of chars - Returns -1 if it can't locate the substring /
        /// </summary>
        /// <param name="substring"></param>
        /// <returns></returns>
        public int IndexOf(char[] substring, int startIndex, int endIndex = int.MaxValue)
        {
            int progress = 0;
            int retry = -1;

            int i = startIndex;

            while (i < endIndex)
            {
                if (!ReadChar(i, out char nextC)) return -1;

                i++;

                if (nextC == substring[progress])
                {
                    if (progress > 0 && retry == -1 && nextC == substring[0]) retry = i - 1;

                    progress++;

                    if (progress == substring.Length)
                    {
                        int value = i - substring.Length;
                        return value;
                    }
                }
                else
                {
                    if (retry == -1 && progress > 0) i--; // This character may start the match itself.
                    progress = 0;

                    if (retry != -1)
                    {
                        i = retry;
                        retry = -1;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        ///     And, for a control, parse the whole thing likt usual.... (19 seconds)
        /// </summary>
        [Obsolete("FindUsingJObject is slow!! please use other methods instead")]
        public bool FindUsingJObject<T>(string tag, out T value)
        {
            var sb = new StringBuilder();

            int i = 0;

            while (true)
            {
                if (!ReadChar(i++, out char c))
                {
                    break;
                }

                sb.Append(c);
            }

            JObject jObject = JObject.Parse(sb.ToString());
            JToken item = jObject.GetValue(tag);

            value = item.ToObject<T>();

            return true;
        }

        public bool Find(string tag, out string stringWeHaveFound, ref int SearchIndex)
        {
            return Find(tag, out stringWeHaveFound, ref SearchIndex, int.MaxValue);
        }

        /// <summary>
        ///     Find the tag, and give us the index at the end of the value. We don't precisely tell you where it ends, it may be
        ///     some sort of number or text and may have a comma after it, but it will be right after the text we are
        ///     looking for.
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="stringWeHaveFound"></param>
        /// <param name="SearchIndex"></param>
        /// <param name="searchEndIndex"></param>
        /// <returns></returns>
        public bool Find(string tag, out string stringWeHaveFound, ref int SearchIndex, int searchEndIndex)
        {
            stringWeHaveFound = "";

            // We know where the index.
            // We know what the end is. The only question is whether there's a comma, or curly bracket. We need to find it.

            int indexOfTag = IndexOf(tag.ToCharArray(), SearchIndex, searchEndIndex);

            if (indexOfTag < 0) return false;

            SearchIndex = indexOfTag + tag.Length;

            int endIndex = -1;
            int i = SearchIndex;

            while (i - 1 < searchEndIndex)
            {
                if (!ReadChar(i, out char c)) return false;

                i++;

                if (c == ',' || c == '}') endIndex = i - 1;

                if (endIndex > 0)
                {
                    break;
                }
            }

            if (endIndex < 0) return false;

            // And copy it.
            var sb = new StringBuilder(endIndex - indexOfTag);

            for (i = SearchIndex; i < endIndex; i++)
            {
                sb.Append(ReadChar(i));
            }

            stringWeHaveFound = sb.ToString();

            SearchIndex = endIndex;

            return true;
        }

        /// <summary>
        ///     Sometimes you need to find a tag without finding the stuff that comes after the tag, because that stuff will be
        ///     used later.
        ///     this function sets searchIndex to the beginning of the specified tag.
        /// </summary>
        /// <param name="tag"> </param>
        /// <param name="searchIndex"> </param>
        /// <returns> </returns>
        public bool FindStart(string tag, ref int searchIndex)
        {
            int indexOfTag = IndexOf(tag.ToCharArray(), searchIndex);

            if (indexOfTag < 0) return false;

            searchIndex = indexOfTag;

            return true;
        }

        public bool FindInt(string tag, out int intWeFound)
        {
            int index = 0;
            return FindInt(tag, out intWeFound, ref index);
        }

        public bool FindInt(string tag, out int intWeFound, ref int searchIndex)
        {
            if (Find(tag, out string stringWeFound, ref searchIndex))
            {
                intWeFound = Convert.ToInt32(stringWeFound);
                return true;
            }

            intWeFound = -1;
            return false;
        }

        public bool FindInt(string tag, out int intWeFound, int searchEndIndex)
        {
            int index = 0;
            return FindInt(tag, out intWeFound, ref index, searchEndIndex);
        }

        public bool FindInt(string tag, out int intWeFound, ref int searchIndex, int searchEndIndex)
        {
            if (Find(tag, out string stringWeFound, ref searchIndex, searchEndIndex))
            {
                intWeFound = Convert.ToInt32(stringWeFound);
                return true;
            }

            intWeFound = -1;
            return false;
        }

        public bool FindFloat(string tag, out float floatWeFound)
        {
            int index = 0;
            return FindFloat(tag, out floatWeFound, ref index);
        }

        public bool FindFloat(string tag, out float floatWeFound, ref int searchIndex)
        {
            if (Find(tag, out string stringWeFound, ref searchIndex))
            {
                floatWeFound = Convert.ToSingle(stringWeFound, CultureInfo.InvariantCulture);
                return true;
            }

            floatWeFound = -1;
            return false;
        }

        public bool FindFloat(string tag, out float floatWeFound, int searchEndIndex)
        {
            int index = 0;
            return FindFloat(tag, out floatWeFound, ref index, searchEndIndex);
        }

        public bool FindFloat(string tag, out float floatWeFound, ref int searchIndex, int searchEndIndex)
        {
            if (Find(tag, out string stringWeFound, ref searchIndex, searchEndIndex))
            {
                floatWeFound = Convert.ToSingle(stringWeFound, CultureInfo.InvariantCulture);
                return true;
            }

            floatWeFound = -1;
            return false;
        }
    }
}
