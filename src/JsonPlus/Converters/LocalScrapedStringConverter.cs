/*
 * Writes an ILocalScrapedString as one string: its TagAndKey and ScrapableEnglish joined by the
 * "#?!" separator, or the English text alone when there is no tag. Reading splits on the same
 * separator and refills a new instance of the target type.
 */
using System;
using Newtonsoft.Json;

namespace SeltaVel.Core.JsonPlus.Converters
{
    public class LocalScrapedStringConverter : JsonConverter
    {
        private string[] separator = new string[] { "#?!" };


        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            ILocalScrapedString ls = (ILocalScrapedString)value;

            if(string.IsNullOrEmpty(ls.TagAndKey))
            {
                writer.WriteValue(ls.ScrapableEnglish);
            }
            else
            {
                writer.WriteValue(ls.TagAndKey + separator[0] + ls.ScrapableEnglish);
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if(reader.Value is string)
            {
                object o = Activator.CreateInstance(objectType);

                string contents = reader.Value.ToString();

                // Example: "menu/title#?!Start" splits into the tag "menu/title" and the English
                // "Start".
                string[] s = contents.Split(separator, StringSplitOptions.None);

                // Two parts restore both fields, and one part means there was no separator, so the
                // whole text is the English. Three parts keep only the tag and blank the English,
                // and more parts leave both fields unset.
                if(s.Length == 2)
                {
                    (o as ILocalScrapedString).TagAndKey = s[0];
                    (o as ILocalScrapedString).ScrapableEnglish = s[1];
                }
                else if(s.Length == 1)
                {
                    (o as ILocalScrapedString).ScrapableEnglish = contents;
                }
                else if(s.Length == 3)
                {
                    (o as ILocalScrapedString).TagAndKey = s[0];
                    (o as ILocalScrapedString).ScrapableEnglish = "";
                }


                return o;
            }
            // A non-string token, such as null, gives a default instance rather than null.
            return Activator.CreateInstance(objectType);
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(ILocalScrapedString).IsAssignableFrom(objectType);
        }
    }
}
