using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.JsonPlus.Converters
{
    /// <summary>
    /// Stores an ILocalString as the plain string of its Contents.
    /// </summary>
    public class LocalStringConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((ILocalString)value).Contents);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;

            string contents = reader.Value?.ToString();

            // The interface itself, and NotALocalString, which has no parameterless constructor,
            // are read back as a NotALocalString.
            if (objectType.IsAssignableFrom(typeof(NotALocalString)))
                return new NotALocalString(contents);

            ILocalString o = (ILocalString)Activator.CreateInstance(objectType);
            o.Contents = contents;
            return o;
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(ILocalString).IsAssignableFrom(objectType);
        }
    }
}
