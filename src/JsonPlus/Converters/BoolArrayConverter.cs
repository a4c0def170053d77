using System;
using Newtonsoft.Json;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace SeltaVel.Core.JsonPlus.Converters
{
    public class BoolArrayConverter : JsonConverter<bool[]>
    {
        /// <summary>
        /// Writes a compact string of '1' and '0' characters, e.g. {true, false, true} becomes
        /// "101".
        /// </summary>
        public override void WriteJson(JsonWriter writer, bool[] value, JsonSerializer serializer)
        {
            char[] chars = new char[value.Length];
            for (int i = 0; i < value.Length; i++) chars[i] = value[i] ? '1' : '0';
            writer.WriteValue(new string(chars));
        }

        /// <summary>
        /// Accepts both the compact string form and a plain JSON array of bools. Any other token
        /// gives null.
        /// </summary>
        public override bool[] ReadJson(JsonReader reader, Type objectType, bool[] existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // If we find a string, deserialize from text to an array of bools
            if (reader.Value is string s)
            {
                bool[] boo = new bool[s.Length];
                // Any character other than '1' reads as false.
                for (int i = 0; i < boo.Length; i++) boo[i] = s[i] == '1';
                return boo;
            }

            // If we find an array (JSON only writes primitives bools, so when it writes out a bool array, it'll always write it as a list of bools, so it doesn't need to handle the case of when its single bools) We return an array of bools based off that list of bools
            if (reader.TokenType == JsonToken.StartArray)
            {
                return serializer.Deserialize<System.Collections.Generic.List<bool>>(reader).ToArray();
            }

            return null;
        }
    }
}
