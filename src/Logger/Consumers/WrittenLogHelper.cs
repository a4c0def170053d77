/*
 * Builds and parses log file names of the form version_timestamp.txt, with one fixed timestamp
 * format used in both directions.
 */
using System;
using System.Globalization;


namespace SeltaVel.Core.Logger.Consumers
{
    public static class WrittenLogHelper
    {
        public static readonly string Format = "yyyy-MM-dd--HH-mm-ss";


        public static string GetLocFileName(Version gameVersion, DateTime time)
        {
            return $"{gameVersion}_{time.ToString(Format)}.txt";
        }


        /// <summary>
        /// The name must split on underscores into exactly two parts, so extra underscores make it
        /// fail. The time is read as local time. A failing parse can replace the preset defaults in
        /// the outputs.
        /// </summary>
        public static bool GetInfoFromFilename(string fileName, out DateTime time, out Version version)
        {
            version = new Version(0, 0, 0, 0);
            time = new DateTime(1, 1, 1);

            fileName = fileName.Replace(".txt", "");
            string[] split = fileName.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);


            if (split.Length == 2)
            {
                if (!Version.TryParse(split[0], out version))
                {
                    return false;
                }
                return DateTime.TryParseExact(split[1], Format, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out time);
            }


            return false;
        }
    }
}
