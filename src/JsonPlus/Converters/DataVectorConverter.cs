/*
 * Converts objects implementing IDataVector<T> to and from a flat JSON array of their Data
 * elements, with null Data written as JSON null. Subclasses supply the element conversion from
 * double, and DataVectorConverterFloat does this for float. Reading creates the target through its
 * parameterless constructor, fills Data, then calls OnDeserialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace SeltaVel.Core.JsonPlus.Converters
{
    public abstract class DataVectorConverter<T> : JsonConverter
    {
        protected abstract T Parse(double s);
        protected abstract T Parse(int s);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            IDataVector<T> v = (IDataVector<T>)value;

            if(v.Data == null)
            {
                writer.WriteNull();
            }
            else
            {
                writer.WriteStartArray();

                for(int f = 0; f < v.Data.Length; ++f)
                {
                    writer.WriteValue(v.Data[f]);
                }

                writer.WriteEndArray();
            }
        }

        public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
        {
            object o = Activator.CreateInstance(objectType);

            // When the reader is not already on an array or null, the vector is taken to be nested
            // inside another token. It then scans forward to the first array or null, and
            // afterwards skips to the end of the enclosing object.
            var startToken = reader.TokenType == JsonToken.StartArray || reader.TokenType == JsonToken.Null;

            if(!startToken)
            {
                while(reader.TokenType != JsonToken.StartArray && reader.TokenType != JsonToken.Null && reader.Read())
                {
                }
            }

            if(reader.TokenType == JsonToken.StartArray)
            {
                // Stepping past StartArray leaves the loop on the first element, or on EndArray
                // for an empty array, which gives an empty Data.
                reader.Read();

                List<T> list = new List<T>();

                while(reader.TokenType != JsonToken.EndArray)
                {
                    if(reader.TokenType == JsonToken.Float)
                    {
                        list.Add(Parse((double)reader.Value));
                    }
                    else if(reader.TokenType == JsonToken.String)
                    {
                        // Non-finite numbers arrive as strings; only these three spellings are
                        // accepted, and any other string throws.
                        switch(reader.Value.ToString())
                        {
                            case "NaN": list.Add(Parse(Double.NaN)); break;
                            case "Infinity": list.Add(Parse(Double.PositiveInfinity)); break;
                            case "-Infinity": list.Add(Parse(Double.NegativeInfinity)); break;
                            default: throw new Exception("Unknown string value type " + reader.Value);
                        }
                    }
                    else if(reader.TokenType == JsonToken.Integer)
                    {
                        // An Integer token holds a boxed long, so it is unboxed as long before
                        // widening to double; unboxing it straight to double would throw.
                        list.Add(Parse((double)(long)reader.Value));
                    }
                    else
                    {
                        // Any other token ends the element loop early, keeping the values read so
                        // far.
                        break;
                    }
                    reader.Read();
                }

                var castObject = o as IDataVector<T>;
                castObject.Data = list.ToArray();

                // OnDeserialized runs after Data is set, in both the array case and the null case.
                castObject.OnDeserialized();
            }
            else if(reader.TokenType == JsonToken.Null)
            {
                var castObject = o as IDataVector<T>;

                castObject.Data = null;

                castObject.OnDeserialized();
            }
            else
            {
                throw new System.SystemException("Unknown token type " + reader.TokenType);
            }

            if(!startToken)
            {
                // Leaves the reader on the wrapper's EndObject so the caller resumes after it.
                while(reader.TokenType != JsonToken.EndObject && reader.Read())
                {
                }
            }

            return o;
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(IDataVector<T>).IsAssignableFrom(objectType);
        }
    }

    public class DataVectorConverterFloat : DataVectorConverter<float>
    {
        protected override float Parse(double s) { return (float)s; }
        protected override float Parse(int s) { return (float)s; }
    }
}
