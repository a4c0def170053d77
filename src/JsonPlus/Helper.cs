using System;
using System.IO;
using SeltaVel.Core.JsonPlus.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace SeltaVel.Core.JsonPlus
{
    /// <summary>
    ///     A bunch of serialisation and json functions and utils
    /// </summary>
    public class Helper
    {
        /// <summary>
        ///     If true, then we write the jso in slightly worse space efficiency to aid in debugging
        /// </summary>
        public static bool ReadableJson { get; set; }

        /// <summary>
        ///     Takes an item and uses json object serialisation to dump it and load it again, to do a very very deep copy.
        ///     May return null objecys if the json is not configured correctly.
        /// </summary>
        /// <typeparam name="T"> T is the class we are serialising and deserialising </typeparam>
        /// <param name="obj"> obj is the object we are copying </param>
        /// <param name="refHandlingType">
        ///     refHandlingType determines if copies of objects referneced in multiple places in the data
        ///     structure are kept or not.
        /// </param>
        /// <returns> a deep-ish (i.e. untested) copy of the the input obj parameter </returns>
        public static T UseJsonToDeepCopy<T>(T obj,
                                             PreserveReferencesHandling refHandlingType =
                                                 PreserveReferencesHandling.None)
        {
            var smartSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                Converters = JsonConverters.Converters,
                Formatting = Formatting.None,
                PreserveReferencesHandling = refHandlingType
            };

            string json = JsonConvert.SerializeObject(obj, smartSettings);

            T deserializeObject = JsonConvert.DeserializeObject<T>(json, smartSettings);
            return deserializeObject;
        }

        /// <summary>
        ///     Deserialises a class from file using json .net
        /// </summary>
        /// <param name="filePath"> The file path </param>
        /// <param name="nameHandling"> What neames are given to object types </param>
        /// <param name="referenceHandling"> Do we store repeated references to the same object? </param>
        /// <param name="handler"> Handles serialisation errors </param>
        /// <typeparam name="T"> The type to deserialise </typeparam>
        /// <returns> A deserialised object </returns>
        public static T Convert<T>(string filePath,
                                   TypeNameHandling nameHandling = TypeNameHandling.Auto,
                                   PreserveReferencesHandling referenceHandling = PreserveReferencesHandling.None,
                                   EventHandler<Newtonsoft.Json.Serialization.ErrorEventArgs> handler = null)
        {
            try
            {
                string text = File.ReadAllText(filePath);
                return ConvertJsonText<T>(text, nameHandling, referenceHandling, handler);
            }
            catch (Exception thrown)
            {
                throw new ArgumentException("Issue encountered while reading " + filePath +
                                            ". Is the file empty or invalid?", thrown);
            }
        }

        /// <summary>
        ///     Deserialises an object from text using json .net
        /// </summary>
        /// <param name="json"> The text you wish to deserialise </param>
        /// <param name="nameHandling"> What neames are given to object types </param>
        /// <param name="referenceHandling"> Do we store repeated references to the same object? </param>
        /// <param name="handler"> Handles serialisation errors </param>
        /// <typeparam name="T"> The type to deserialise </typeparam>
        /// <returns> A deserialised object </returns>
        public static T ConvertJsonText<T>(string json,
                                           TypeNameHandling nameHandling = TypeNameHandling.Auto,
                                           PreserveReferencesHandling referenceHandling =
                                               PreserveReferencesHandling.None,
                                           EventHandler<Newtonsoft.Json.Serialization.ErrorEventArgs> handler = null)
        {
            var smartSettings = new JsonSerializerSettings
            {
                Converters = JsonConverters.Converters,
                TypeNameHandling = nameHandling,
                SerializationBinder = SaveTypesBinder.Instance,
                Error = handler,
                PreserveReferencesHandling = referenceHandling
            };
            return JsonConvert.DeserializeObject<T>(json, smartSettings);
        }

        /// <summary>
        ///     Writes an object to file using json .net libraries
        /// </summary>
        /// <param name="filePath"> The file we will write the object to </param>
        /// <param name="obj"> The object to serialise </param>
        /// <param name="nameHandling"> How to handle the names of the object types </param>
        /// <param name="formatting"> Various formatting options </param>
        /// <param name="referenceHandling"> How to handle references to other objects </param>
        /// <param name="defaultValue"> Skip writing certain values to save space</param>
        public static void Write(string filePath,
                                 object obj,
                                 TypeNameHandling nameHandling = TypeNameHandling.Auto,
                                 Formatting formatting = Formatting.Indented,
                                 PreserveReferencesHandling referenceHandling = PreserveReferencesHandling.None,
                                 DefaultValueHandling defaultValue = DefaultValueHandling.Include)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllText(filePath,
                              Write(obj,
                                    nameHandling,
                                    formatting,
                                    referenceHandling,
                                    defaultValue,
                                    ReferenceLoopHandling.Error));
        }

        /// <summary>
        ///     Writes an object to a string using json .ne tlibraries
        /// </summary>
        /// <param name="obj">  The object to serialise </param>
        /// <param name="nameHandling"> How to handle the names of the object types </param>
        /// <param name="formatting"> Various formatting options </param>
        /// <param name="referenceHandling"> How to handle references to other objects </param>
        /// <param name="defaultValue"> Skip writing certain values to save space </param>
        /// <param name="referenceLoopHandling"> How to deal with loops </param>
        /// <returns> A json string </returns>
        public static string Write(object obj,
                                   TypeNameHandling nameHandling = TypeNameHandling.Auto,
                                   Formatting formatting = Formatting.Indented,
                                   PreserveReferencesHandling referenceHandling = PreserveReferencesHandling.None,
                                   DefaultValueHandling defaultValue = DefaultValueHandling.Include,
                                   ReferenceLoopHandling referenceLoopHandling = ReferenceLoopHandling.Error)
        {
            var smartSettings = new JsonSerializerSettings
            {
                TypeNameHandling = nameHandling,
                Converters = JsonConverters.Converters,
                Formatting = formatting,
                DefaultValueHandling = defaultValue,
                PreserveReferencesHandling = referenceHandling,
                ReferenceLoopHandling = referenceLoopHandling
            };
            if (ReadableJson)
            {
                smartSettings.Converters = JsonConverters.DebugConverters;
                smartSettings.Formatting = Formatting.Indented;
            }

            string json = JsonConvert.SerializeObject(obj, smartSettings);

            return json;
        }
    }
}
