/*
 * Converts a Quaternion to and from one JSON string of its x, y, z and w components, joined by
 * commas and written with invariant culture, using JsonConverters.ReadSubValues to read it back.
 */
using System.Globalization;
using Newtonsoft.Json;
using UnityEngine;

namespace SeltaVel.Core.JsonPlus.Converters
{
    internal class QuaternionJsonConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return typeof(Quaternion).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            var subVals = new float[4];
            // Slots the string doesn't fill stay 0 because the array is new, so "1,2" reads as
            // (1,2,0,0); a fifth value throws IndexOutOfRangeException.
            JsonConverters.ReadSubValues((string)reader.Value, subVals);

            return new Quaternion(subVals[0], subVals[1], subVals[2], subVals[3]);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var q = (Quaternion)value;

            writer.WriteValue(q.x.ToString(CultureInfo.InvariantCulture) + "," + q.y.ToString(CultureInfo.InvariantCulture) + "," + q.z.ToString(CultureInfo.InvariantCulture) + "," + q.w.ToString(CultureInfo.InvariantCulture));
        }
    }
}
