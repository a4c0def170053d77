/*
 * Text helpers used around the game. They cover bracket-tag parsing, filtering characters with
 * regexes or char tests, rich-text colour markup, forgiving parsing of text-box input into
 * numbers, Base64 conversion, joining lists with separators, and trimming Unity object-name
 * suffixes. Every method is static and self-contained, and none shares state with another. The two
 * parse methods return small result objects that pair the number with a Success flag, so callers
 * can substitute their own fallback value.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Core.Help
{
    public static class Strings
    {

        
        /// <summary>
        /// Looks for the first "[tag", skips the tag and its bracket, and converts the trimmed text
        /// up to the next "]". For example, with "[speed 5]" and tag "speed", the data starts at
        /// index 6, the "]" is at index 8, and " 5" becomes 5. The search also matches any bracket
        /// that merely begins with the tag. The return value is true once the tag is found, even if
        /// there is no "]" or the conversion throws; in those cases data stays default(T).
        /// </summary>
        public static bool ExtractData<T>(string text, out T data, string tag)
        {
            bool exists = false;

            data = default(T);

            try
            {
                int startOfData = text.IndexOf("[" + tag);

                    if (startOfData < 0)
                        return exists;

                    exists = true;

                    // The extra 1 accounts for the opening "[" that was part of the search string.
                    startOfData += tag.Length + 1;

                    int endOfData = text.IndexOf("]", startOfData);

                    if (endOfData > 0)
                    {
                        string trimmedText = text.Substring(startOfData, endOfData - startOfData).Trim();

                        data = (T)Convert.ChangeType(trimmedText, typeof(T));
                }
            }
            catch (Exception e)
            {
                AdvLogger.LogException("Exception in ExtractData", e, LogOptions._AlertDevInGame);
            }

            return exists;
        }

            
            /// <summary>
            /// Counts '\n' characters plus one, so an empty string gives 1 and "a\r\nb" gives 2.
            /// </summary>
            public static int CountLines(string s)
        {
            int count = 1;

            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\n')
                {
                    count++;
                }
            }

            return count;
        }

        public static string CleanString(string str) {
            return Regex.Replace(str, @"[^\w-_\s]", string.Empty);
        }

        /// <summary>
        /// Uses char tests rather than a regex, so digits and letters from any script are kept, but
        /// underscores, hyphens and whitespace are dropped.
        /// </summary>
        public static string CleanStringLettersNumbersOnly(string str)
        {
            return new string(str.Where(c => char.IsLetter(c) || char.IsNumber(c)).ToArray());
        }

        public static string CleanStringLettersOnly(string str)
        {
            return new string(str.Where(c => char.IsLetter(c)).ToArray());
        }

        public static string CleanStringFilename(string str) {
            return Regex.Replace(str, @"[^\w\._\-\s]", string.Empty);
        }

        public static string CleanStringFilenameNoFullStop(string str)
        {
            return Regex.Replace(str, @"[^\w_\-\s]", string.Empty);
        }

        public static string CleanStringDirectoryFileName(string path)
        {
            // Splits on both slash kinds, cleans each segment with CleanString, and always rejoins
            // with "/". A Windows path therefore comes back with forward slashes.
            return string.Join("/", path.Split('/', '\\').Select((CleanString)).ToArray());
        }
            
            /// <summary>
            /// Produces lowercase #rrggbbaa, with alpha always included; for example,
            /// Color32(255,0,0,255) gives "#ff0000ff".
            /// </summary>
            public static string ColorToHex (Color32 color) {
            string hex = "#" + color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
            return hex.ToLower ();
        }

          /// <summary>
          /// A Color is passed to ColorToHex through Unity's implicit conversion to Color32. Null
          /// or empty input returns "" rather than an empty colour tag.
          /// </summary>
          public static string ColorThisString(string str, Color color) {
            if(string.IsNullOrEmpty(str)) {
                return "";
            }

            return "<color=" + ColorToHex (color) + ">" + str + "</color>";
        }

        public static string CleanStringNoSpaces(string str)
        {
            // Null input throws, unlike ShortenString, which turns null into "".
            if (str == null)
                throw new Exception();

            return Regex.Replace(str, @"[^\w_]", string.Empty);
        }

        public static string CleanStringNumbersOnly(string str)
        {
            // Keeps only digits and dots, so "-1.5e3" becomes "1.53"; signs and exponents are
            // lost.
            return Regex.Replace(str, @"[^.0-9]", string.Empty);
        }

        /// <summary>
        /// Result of StringToNumber. On failure Number is 0, so callers should check Success or use
        /// one of the helpers below.
        /// </summary>
        public class StringToNumConversion
        {
            public float Number { get; set; }

            // if the text box contains "3a" result will be false, and 0
            public bool Success { get; set; }

            public float ClampAndReturn(float m, float M, float failValue, NoLimitMode noLimit = NoLimitMode.None)
            {
                if (Success)
                    return Clamping.Clamp(Number, m, M, noLimit);
                return failValue;
            }

            public float ReturnIfSuccess(float failValue)
            {
                if (Success)
                    return Number;
                return failValue;
            }
        }

        /// <summary>
        /// Parses text-box input with float.TryParse, which uses the current culture. A trailing
        /// "." gets a "0" appended, so a half-typed "3." still parses as 3. NaN is always rejected,
        /// and infinity is rejected unless allowInfinity is set. Empty input counts as success with
        /// 0, while "3a" fails with 0.
        /// </summary>
        public static StringToNumConversion StringToNumber(string str, bool allowInfinity = false)
        {
                if (str.EndsWith("."))
            {
                str += "0";
            }

            if (float.TryParse(str, out float retVal) && !float.IsNaN(retVal) && (allowInfinity || !float.IsInfinity(retVal)))
            {
                return new StringToNumConversion { Number = retVal, Success = true };
            }

            if (str == string.Empty)
            {
                return new StringToNumConversion { Number = 0f, Success = true };
            }

            return new StringToNumConversion { Number = 0f, Success = false };
        }

        /// <summary>
        /// Same contract as StringToNumber for unsigned whole numbers. Empty input succeeds as 0,
        /// while "-1" or "1.5" fail.
        /// </summary>
        public static StringToULongConversion StringToULong(string str)
        {
            if (ulong.TryParse(str, out ulong retVal))
            {
                return new StringToULongConversion { Number = retVal, Success = true };
            }

            if (str == string.Empty)
            {
                return new StringToULongConversion { Number = 0UL, Success = true };
            }

            return new StringToULongConversion { Number = 0UL, Success = false };
        }

        /// <summary>
        /// Appends every name followed by the separator, then strips the final separator: two
        /// characters with a space, one without. For example, names "a" and "b" give "a, b", or
        /// "a,b" when incSpace is false.
        /// </summary>
        public static string CommaSeparate<T>(IEnumerable<T> things, Func<T, string> fnName, bool incSpace = true)
        {
            // Returns before the loop, because removing the trailing separator from an empty
            // string would throw.
            if (!things.Any())
                return "";


            string f = "";

            foreach (T thing in things)
            {
                if (incSpace)
                {
                    f = f + fnName(thing) + ", ";
                }
                else
                {
                    f = f + fnName(thing) + ",";
                }

            }

            if (incSpace)
            {
                f = f.Remove(f.Length - 2);
            }

            else
            {
                f = f.Remove(f.Length - 1);
            }

            return f;

        }
        
        /// <summary>
        /// Same build-then-trim scheme as CommaSeparate, but with ". " or "." as the separator.
        /// </summary>
        public static string FullStopSeparate<T>(IEnumerable<T> things, Func<T, string> fnName, bool incSpace = true)
        {
            if (!things.Any())
                return "";


            string f = "";

            foreach (T thing in things)
            {
                if (incSpace)
                {
                    f = f + fnName(thing) + ". ";
                }
                else
                {
                    f = f + fnName(thing) + ".";
                }

            }

            if (incSpace)
            {
                f = f.Remove(f.Length - 2);
            }

            else
            {
                f = f.Remove(f.Length - 1);
            }

            return f;
        }

        /// <summary>
        /// Cuts at the last "(" and keeps any space before it, so "Box (Clone)" gives "Box ". If
        /// there is no "(", or it is the first character, the string comes back unchanged.
        /// </summary>
        public static string RemoveCloneFromName(string @string)
        {
            var parenthesis = @string.LastIndexOf("(");
            return parenthesis < 1 ? @string : @string.Substring(0, parenthesis);
        }

        public static string CleanObjectName(string fullname)
        {
            // Loops so that stacked suffixes are all removed. For example, "Rock(Clone)
            // (Instance)" loses "(Instance)", is trimmed, then loses "(Clone)" on the next pass,
            // giving "Rock". A bare "Instance" ending is removed from any word, so
            // "PlayerInstance" becomes "Player".
            while (fullname.EndsWith("Instance") || fullname.EndsWith("(Instance)") || fullname.EndsWith("(Clone)")) 	// prefabs are called X(Clone) or X (instance)
            {
                if (fullname.EndsWith("Instance"))
                {
                    fullname = fullname.Remove(fullname.Length - 8);
                }

                if (fullname.EndsWith("(Instance)"))
                {
                    fullname = fullname.Remove(fullname.Length - 10);
                }

                if (fullname.EndsWith("(Clone)"))
                {
                    fullname = fullname.Remove(fullname.Length - 7);
                }

                // The trim lets a suffix that sat before a space be detected on the next pass.
                fullname = fullname.Trim();
            }

            return fullname.Trim();
        }

        /// <summary>
        /// Returns a float in a string without obscene precision.
        /// </summary>
        /// <param name="val">The value</param>
        /// <returns>The value</returns>
        public static string GetStringWithPrecision(float val, int decimalPlaces)
        {
            // trying to avoid string format


            if (decimalPlaces == 0)
            {
                return val.ToString("0");
            }


            // Each format rounds rather than truncates, so 2.3456 with two places gives "2.35".
            if (decimalPlaces == 1)
            {
                return val.ToString("0.0");
            }


            if (decimalPlaces == 2)
            {
                return val.ToString("0.00");
            }


            if (decimalPlaces == 3)
            {
                return val.ToString("0.000");
            }
                
            // Any other count, whether negative or above three, falls back to three places.
            return val.ToString("0.000");
        }

        /// <summary>
        /// Truncates to the given length and appends addThis only when something was cut; for
        /// example, "Hello" with 3 and "..." gives "Hel...".
        /// </summary>
        public static string ShortenString(string str, int characters, string addThis = "")
        {
            if (str == null)
            {
                return "";
            }

            if (str.Length > characters)
            {
                return str.Substring(0, characters) + addThis;
            }

            return str;


        }

        /// <summary>
        /// Only 1–3 and 21–23 get a suffix other than "th".
        /// </summary>
        public static string FirstSecondThirdEtc(int i)
        {
            if (i == 1 || i == 21)
            {
                return $"{i}st";
            }

            if (i == 2 || i == 22)
            {
                return $"{i}nd";
            }

            if (i == 3 || i == 23)
            {
                return $"{i}rd";
            }

            if (i >= 4 && i <= 20)
            {
                return $"{i}th";
            }
            
            return $"{i}th";
        }

        /// <summary>
        /// Concatenates s timesTested times; a count of zero or less gives "".
        /// </summary>
        public static string PrisonWall(string s, int timesTested)
        {
            string retVal = "";

            for (int i = 0; i < timesTested; i++)
            {
                retVal += s;
            }

            return retVal;
        }
            
            /// <summary>
            /// Returns the Base64 text of the bytes.
            /// </summary>
            public static string DecodeFunction(byte[] b)
        {
            return Convert.ToBase64String(b);
        }

        public static string DecodeFunction(byte[] b, int start, int number)
        {
            return Convert.ToBase64String(b, start, number);
        }

        /// <summary>
        /// Parses Base64 text back into bytes; null or empty input gives an empty array instead of
        /// throwing.
        /// </summary>
        public static byte[] EncodeFunction(this string str) {
            if (string.IsNullOrEmpty (str)) {
                return new byte[0];
            }

            return Convert.FromBase64String(str);
        }

        public static string SplitTextOverLines(string str, int iCharactersPerLine)
        {
            int iPositionToInsert = iCharactersPerLine;
            // Inserts a newline at iCharactersPerLine, then moves the insert point on by two plus
            // iCharactersPerLine. It stops once that point is within two characters of the end.
            while (iPositionToInsert < str.Length - 2)
            {
                str = str.Insert(iPositionToInsert, "\n");
                iPositionToInsert += 2;

                iPositionToInsert += iCharactersPerLine;
            }

            return str;
        }

        /// <summary>
        /// The lazy pattern stops at the first "]", so "[a[b]]" yields "a[b". Only the first match
        /// is returned, and brackets spanning a newline are not matched.
        /// </summary>
        public static bool ContentsOfSquareBrackets(string text, out string contents)
        {
            string finalpattern = @"\[(.*?)\]";

            MatchCollection matchc = Regex.Matches(text, finalpattern);

            foreach (Match rmatch in matchc)
            {
                contents = rmatch.Groups[1].ToString();
                return true;
            }

            contents = "";
            return false;
        }

        /// <summary>
        /// Runs as an iterator, so the regex only runs when the result is enumerated. Each quoted
        /// segment is yielded without its quotes.
        /// </summary>
        public static IEnumerable<string> ContentsOfQuotes(string text)
        {
            string pattern = "\"(.*?)\"";

            MatchCollection matches = Regex.Matches(text, pattern);

            foreach (Match m in matches)
            {
                yield return m.Groups[1].ToString();
            }
        }

        /// <summary>
        /// Same first-match-only behaviour as ContentsOfSquareBrackets, but for &lt;...&gt;.
        /// </summary>
        public static bool ContentsOfTriangleBrackets(string text, out string contents)
        {
            string finalpattern = @"\<(.*?)\>";

            MatchCollection matchc = Regex.Matches(text, finalpattern);

            foreach (Match rmatch in matchc)
            {
                contents = rmatch.Groups[1].ToString();
                return true;
            }

            contents = "";
            return false;
        }

        /// <summary>
        /// Unlike the square and angle versions, this one collects every {...} match in order. It
        /// returns true if at least one was found.
        /// </summary>
        public static bool ContentsOfCurlyBrackets(string text, out string[] contents)
        {
            string finalpattern = @"\{(.*?)\}";

            MatchCollection matchc = Regex.Matches(text, finalpattern);

            contents = new string[matchc.Count];
            for (int i = 0; i < matchc.Count; i++)
            {
                var rmatch = matchc[i];
                contents[i] = rmatch.Groups[1].ToString();
            }

            return contents.Length > 0;
        }

        public static string RemoveContentOfBrackets(string left, string right, string text)
        {
            // Each delimiter is escaped by prefixing a backslash, so left and right should be
            // single characters. For example, "a (b) c" with "(" and ")" becomes "a  c", and the
            // next line collapses that to "a c".
            text = Regex.Replace(text, @"\" + left + ".*?\\" + right, "");
            // Collapses any run of two or more whitespace characters, newlines included, into one
            // space.
            text = Regex.Replace(text, @"\s{2,}", " ");

            return text;
        }

        /// <summary>
        /// Turns paired shorthand markers into Unity rich-text tags: &lt;! !&gt; red bold, &lt;#
        /// #&gt; orange bold, &lt;&lt; &gt;&gt; cyan italic, &lt;* *&gt; lime bold, &lt;&amp;
        /// &amp;&gt; grey and &lt;~ ~&gt; bold.
        /// </summary>
        public static string ColorStringCyanRed(string str)
        {
            str = str.Replace("<!", "<color=red><b>");
            str = str.Replace("!>", "</b></color>");
            str = str.Replace("<#", "<color=orange><b>");
            str = str.Replace("#>", "</b></color>");
            str = str.Replace("<<", "<color=cyan><i>");
            str = str.Replace(">>", "</i></color>");
            str = str.Replace("<*", "<color=lime><b>");
            str = str.Replace("*>", "</b></color>");
            str = str.Replace("<&", "<color=grey>");
            str = str.Replace("&>", "</color>");
            str = str.Replace("<~", "<b>");
            str = str.Replace("~>", "</b>");

            return str;
        }

        /// <summary>
        /// Same markers as ColorStringCyanRed, with blue and green in place of cyan and lime, and
        /// no &lt;~ ~&gt; bold marker.
        /// </summary>
        public static string ColorStringBlueRed(string str)
        {
            str = str.Replace("<!", "<color=red><b>");
            str = str.Replace("!>", "</b></color>");
            str = str.Replace("<#", "<color=orange><b>");
            str = str.Replace("#>", "</b></color>");
            str = str.Replace("<<", "<color=blue><i>");
            str = str.Replace(">>", "</i></color>");
            str = str.Replace("<*", "<color=green><b>");
            str = str.Replace("*>", "</b></color>");
            str = str.Replace("<&", "<color=grey>");
            str = str.Replace("&>", "</color>");

            return str;
        }

        /// <summary>
        /// Finds the first start, then the next stop after it, and returns the text in between. For
        /// example, "x=[5]" with "[" and "]" gives "5". It returns false with "" when either is
        /// missing.
        /// </summary>
        public static bool GetBetween(string item, string start, string stop, out string result)
        {
            var ts = item.IndexOf(start);

            var te = item.IndexOf(stop, ts + 1);

            if ((ts >= 0) && (te >= 0))
            {

                ts = ts + start.Length;


                result = item.Substring(ts, te - ts);
                   
                return true;

            }

            result = "";
            return false;

        }
    }
}
