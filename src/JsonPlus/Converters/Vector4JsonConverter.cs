/*
 * Converts a Vector4 to and from one JSON string "x,y,z,w" written with invariant culture, parsed
 * back through JsonConverters.ReadSubValues.
 */
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.JsonPlus.Converters
{
    internal class Vector4JsonConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return typeof(Vector4).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            var subVals = new float[4];
            // The token must be a string; missing components stay 0, so "1,2,3" reads as
            // (1,2,3,0), and a fifth value throws IndexOutOfRangeException.
            JsonConverters.ReadSubValues((string)reader.Value, subVals);

            return new Vector4(subVals[0], subVals[1], subVals[2], subVals[3]);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var v = (Vector4)value;

            writer.WriteValue(v.x.ToString(CultureInfo.InvariantCulture) + "," + v.y.ToString(CultureInfo.InvariantCulture) + "," + v.z.ToString(CultureInfo.InvariantCulture) + "," + v.w.ToString(CultureInfo.InvariantCulture));
        }
    }
}
