using System.IO;
using SeltaVel.Core.JsonPlus.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

namespace SeltaVel.Core.JsonPlus
{
    public class BsonHelper
    {
        /// <summary>
        ///     Serialises an object to bson
        /// </summary>
        /// <param name="value"> </param>
        /// <typeparam name="T"> </typeparam>
        /// <returns> </returns>
        public static byte[] ToBson<T>(T value)
        {
            using (var ms = new MemoryStream())
            using (var writer = new BsonDataWriter(ms))
            {
                var settings = new JsonSerializerSettings
                {
                    Converters = JsonConverters.Converters,
                    TypeNameHandling = TypeNameHandling.Auto
                };

                var serializer = JsonSerializer.Create(settings);
                serializer.Serialize(writer, value);
                return ms.ToArray();
            }
        }

        /// <summary>
        ///     Serialises an object from bson
        /// </summary>
        /// <param name="data"> </param>
        /// <typeparam name="T"> </typeparam>
        /// <returns> </returns>
        public static T FromBson<T>(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            using (var reader = new BsonDataReader(ms))
            {
                var serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = JsonConverters.Converters, TypeNameHandling = TypeNameHandling.Auto, SerializationBinder = SaveTypesBinder.Instance });
                return serializer.Deserialize<T>(reader);
            }
        }
    }
}
