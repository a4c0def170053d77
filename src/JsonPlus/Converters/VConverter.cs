/*
 * Writes a V as a comma-separated "Major,Minor,Sub,Build" string in invariant culture and parses
 * it back.
 */
using System;
using System.Globalization;
using System.Linq;
using SeltaVel.Core.ChangeControl;
using Newtonsoft.Json;

// ReSharper disable CheckNamespace

namespace SeltaVel.Core.JsonPlus.Converters
{
    internal class VConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(V).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var str = (string)reader.Value;

            // Each part goes through int.Parse, so a non-numeric or empty part throws.
            var nos = str.Split(',').Select(int.Parse).ToList();

            // Three numbers build a three-part V and four build a four-part one. Any other count,
            // for example "1,2", yields V(0,0,0,0) instead of failing, though WriteJson always
            // writes four parts.
            if (nos.Count == 3)
            {
                return new V(nos[0], nos[1], nos[2]);
            }
            if (nos.Count == 4)
            {
                return new V(nos[0], nos[1], nos[2], nos[3]);
            }
            return new V(0, 0, 0, 0);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var v = (V)value;

            writer.WriteValue(v.Major.ToString(CultureInfo.InvariantCulture) + "," + v.Minor.ToString(CultureInfo.InvariantCulture) + "," + v.Sub.ToString(CultureInfo.InvariantCulture) + "," + v.Build.ToString(CultureInfo.InvariantCulture));
        }
    }
}
