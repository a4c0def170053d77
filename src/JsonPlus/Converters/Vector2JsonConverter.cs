/*
 * Converts a Vector2 to and from one JSON string "x,y" written with invariant culture, parsed back
 * through JsonConverters.ReadSubValues.
 */
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.JsonPlus.Converters
{
    internal class Vector2JsonConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return typeof(Vector2).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            var subVals = new float[2];
            // The token must be a string; "1" reads as (1,0), and a third value throws
            // IndexOutOfRangeException.
            JsonConverters.ReadSubValues((string)reader.Value, subVals);

            return new Vector2(subVals[0], subVals[1]);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var v = (Vector2)value;

            writer.WriteValue(v.x.ToString(CultureInfo.InvariantCulture) + "," + v.y.ToString(CultureInfo.InvariantCulture));
        }
    }
}
