using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.JsonPlus.Converters
{
    /// <summary>
    /// Stores a DeadState[] as one string, in the form DeadStateArrayExtensions writes.
    /// </summary>
    public class DeadStateArrayConverter : JsonConverter<DeadState[]>
    {
        public override void WriteJson(JsonWriter writer, DeadState[] value, JsonSerializer serializer)
        {
            writer.WriteValue(value.Serialize());
        }

        public override DeadState[] ReadJson(JsonReader reader, Type objectType, DeadState[] existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // A malformed run-length string gives null, as DeadStateArrayExtensions.Deserialize does.
            if (reader.Value is string s)
                return DeadStateArrayExtensions.Deserialize(s);

            return null;
        }
    }
}
