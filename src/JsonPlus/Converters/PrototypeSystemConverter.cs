/*
 * Stores a PrototypeSystem as one binary record. The record is saved through SuperSaverBytesWithId
 * with only non-default values kept. Reading rebuilds it by constructing the target type from the
 * record's first header id and loading the record into that instance.
 */
using SeltaVel.Core.Help;
using SeltaVel.Core.Serialisation.AsDouble;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using Newtonsoft.Json;
using System;

namespace SeltaVel.Core.JsonPlus.Converters
{
	internal class PrototypeSystemConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return typeof(PrototypeSystem).IsAssignableFrom(objectType);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
		    // BSON gives the record as bytes, JSON as base64 text; an empty or missing record keeps
		    // the existing value unchanged.
		    byte[] bytes = reader.Value as byte[] ?? ((string) reader.Value).EncodeFunction();
		    if (bytes.Length == 0)
		    {
		        return existingValue;
		    }
		    SuperSaverBytesWithId bytesWithId = new SuperSaverBytesWithId(false);
		    uint dataLocation = 0;
            bytesWithId.Deserialise(bytes, ref dataLocation, 1);
            // A record whose id is anything other than 1 falls back to the existing value.
            if (bytesWithId.Id == 1)
		    {
		        PrototypeSystem value = (PrototypeSystem)Activator.CreateInstance(objectType, bytesWithId.GetFirstHeaderId());
		        // Loading uses the same non-default-values criteria as WriteJson, with version
		        // 0.0.0.
		        value.Load(bytesWithId, SaveCriteria.SavingOfNonDefaultValues, new Version(0, 0, 0));
		        return value;
		    }
		    return existingValue;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			PrototypeSystem c = (PrototypeSystem)value;

		    SuperSaverBytesWithId bytesWithId = new SuperSaverBytesWithId(true);
		    c.Save(bytesWithId, SaveCriteria.SavingOfNonDefaultValues);
            uint dataLocation = 0;
            // The record is serialised into the ByteStore.MegaBytes buffer. dataLocation advances
            // by ref past the written data and is then passed to Truncate to select the bytes
            // handed to the writer.
            bytesWithId.Serialise(ByteStore.MegaBytes, ref dataLocation, 1, 1);
            writer.WriteValue(ByteStore.Truncate(dataLocation));
		}
	}
}
