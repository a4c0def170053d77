/*
 * Stores a Unity Color as one comma-separated string of its r, g, b and a floats. It reads the
 * color back by handing that string to JsonConverters.ReadSubValues to fill four floats.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.JsonPlus.Converters
{
    internal class ColorJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(Color).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader,
            Type objectType,
            object existingValue,
            JsonSerializer serializer)
        {
            var val = new float[4];
            // Expects a string token; the array slots are used in the r, g, b, a order that
            // WriteJson writes.
            JsonConverters.ReadSubValues((string)reader.Value, val);
            return new Color(val[0], val[1], val[2], val[3]);
        }

        public override void WriteJson(JsonWriter writer,
            object value,
            JsonSerializer serializer)
        {
            Color v = (Color)value;
            // Invariant culture keeps the decimal point a dot, so it never clashes with the
            // commas; for example (1, 0.5, 0, 1) becomes "1,0.5,0,1".
            writer.WriteValue(v.r.ToString(CultureInfo.InvariantCulture) + "," +
                v.g.ToString(CultureInfo.InvariantCulture) + "," +
                v.b.ToString(CultureInfo.InvariantCulture) + "," +
                v.a.ToString(CultureInfo.InvariantCulture));
        }
    }
}
