/*
 * Writes a System.Version as its four components joined by commas in invariant culture, and
 * rebuilds it from that string.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

// ReSharper disable CheckNamespace

namespace SeltaVel.Core.JsonPlus.Converters
{
    internal class VersionConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(Version).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var str = (string)reader.Value;
            // A null string token returns null instead of throwing.
            if (str == null) return null;

            var nos = str.Split(',').Select(int.Parse).ToList();

            // Version reports unset Build and Revision as -1, so the first -1 decides how many
            // components to keep. For example, "2,3,-1,-1" becomes Version(2,3) and "2,3,4,-1"
            // becomes Version(2,3,4). Fewer parts than the first -1 needs throw an index error.
            if (nos[1] == -1)
            {
                return new Version(nos[0], 0);
            }
            if (nos[2] == -1)
            {
                return new Version(nos[0], nos[1]);
            }
            if (nos[3] == -1)
            {
                return new Version(nos[0], nos[1], nos[2]);
            }
            return new Version(nos[0], nos[1], nos[2], nos[3]);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var v = (Version)value;

            writer.WriteValue(v.Major.ToString(CultureInfo.InvariantCulture) + "," + v.Minor.ToString(CultureInfo.InvariantCulture) + "," + v.Build.ToString(CultureInfo.InvariantCulture) + "," + v.Revision.ToString(CultureInfo.InvariantCulture) );
        }
    }
}
