/*
 * Writes byte arrays as JSON arrays of integers instead of the serializer's usual base64 string,
 * which keeps the bytes readable; reading them back is not supported and throws.
 */
using Newtonsoft.Json;
using System;
using System.Linq;

namespace SeltaVel.Core.JsonPlus.Converters
{
    public class ByteArrayDebugConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object o, JsonSerializer serializer)
        {
            // Widening each byte to int makes the serializer emit a numeric array rather than
            // base64 text.
            var values = ((byte[])o).Select(x => (int)x).ToArray();

            serializer.Serialize(writer, values);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object o, JsonSerializer jsonSerializer)
        {
            throw new NotImplementedException("You don't need this converter to read byte arrays");
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(byte[]);
        }
    }
}
