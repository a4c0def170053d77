using System;
using System.Globalization;
using Newtonsoft.Json;

namespace SeltaVel.Core.JsonPlus.Converters
{
    /// <summary>
    /// Stores an IOneDoubleToSave as its single double and reads it back into a new instance of
    /// the same type. A number or a "NaN"/"Infinity" string is accepted on read.
    /// </summary>
    internal class OneDoubleJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(IOneDoubleToSave).IsAssignableFrom(Nullable.GetUnderlyingType(objectType) ?? objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var type = Nullable.GetUnderlyingType(objectType);
            if (type != null && reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            // The instance is boxed, so setting the double through the interface changes the
            // returned struct.
            var o = (IOneDoubleToSave)Activator.CreateInstance(type ?? objectType);
            o.OurDoubleToSave = Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
            return o;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((IOneDoubleToSave)value).OurDoubleToSave);
        }
    }
}
