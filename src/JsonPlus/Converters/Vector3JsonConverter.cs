/*
 * Converts a Vector3 to and from one JSON string "x,y,z" written with invariant culture, parsed
 * back through JsonConverters.ReadSubValues.
 */
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.JsonPlus.Converters
{
    internal class Vector3JsonConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return typeof (Vector3).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            var subVals = new float[3];
            // The token must be a string; missing components stay 0, so "1,2" reads as (1,2,0),
            // and a fourth value throws IndexOutOfRangeException.
            JsonConverters.ReadSubValues((string)reader.Value, subVals);

            return new Vector3(subVals[0], subVals[1], subVals[2]);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var v = (Vector3) value;
            
            writer.WriteValue(v.x.ToString(CultureInfo.InvariantCulture) + "," + v.y.ToString(CultureInfo.InvariantCulture) + "," + v.z.ToString(CultureInfo.InvariantCulture));
        }
    }
}
