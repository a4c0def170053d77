/*
 * Formats numbers with culture-specific group separators and no decimals. It also left-pads
 * formatted numbers with U+2007 figure spaces, which are as wide as a digit, so padded columns
 * stay aligned.
 */
namespace SeltaVel.Core.Help
{
    public static class NumberToStringExtensionMethods
    {
        public static string ToLargeReadable(this int obj)
        {
            return obj.ToString("n0");
        }

        /// <summary>
        /// n0 rounds the fraction away, so 1234.6f shows as 1,235 under a culture that uses commas.
        /// </summary>
        public static string ToLargeReadable(this float obj)
        {
            return obj.ToString("n0");
        }
        public static string ToLargeReadable(this double obj)
        {
            return obj.ToString("N0");
        }

        public static string PadLeftSpace(this float x, string format, int totalWidth)
        {
            return x.ToString(format).PadLeft(totalWidth, '\u2007');
        }

        public static string PadLeftSpace(this int x, string format, int totalWidth)
        {
            return x.ToString(format).PadLeft(totalWidth, '\u2007');
        }
    }


}
