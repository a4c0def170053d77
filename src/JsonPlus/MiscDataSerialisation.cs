using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using SeltaVel.Core.JsonPlus.Converters;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Serialisation.AsDouble;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace SeltaVel.Core.JsonPlus
{
    /// <summary>
    ///     Eventaully this could become very useful.... but also it was a bit of a disaster.... I have delayed development of
    ///     this class and its use into the non tangible realms of the far future. Basically, i wanted to serialise random bits
    ///     of shit into seperate bits of serialised space. This class looks useful because it is - but an important flaw is
    ///     that the class which
    ///     uses it knows it's serialised json and is also the one that deserialsies it. The real use of this class would be to
    ///     allow separte deserialistion, which is for the people who didn't write the class that will hold the serialised
    ///     shit.
    ///     And that fundamentally means that the important class that contains this little datablob will need to know what the
    ///     json is. So that's not a good use of this class. Therefore i've barely developed it at all and it remainds abadonded.
    /// </summary>
    [Serializable]
    public class MiscDataSerialisation
    {
        [NonSerialized] private static readonly JsonSerializerSettings _settings;


        /// <summary>
        ///     Dumps JSON data here in the form of arbitrary key: string info
        /// </summary>
        public Dictionary<string, string> JsonDictionary { get; set; }

        private List<string> _blocked = new List<string>();

        static MiscDataSerialisation()
        {
            _settings = new JsonSerializerSettings();
            _settings.Converters = JsonConverters.Converters;
            _settings.TypeNameHandling = TypeNameHandling.Auto;
            _settings.SerializationBinder = SaveTypesBinder.Instance;
        }

        public MiscDataSerialisation()
        {
            JsonDictionary = new Dictionary<string, string>();
        }

        /// <summary>
        ///     Puts some object into the dump
        /// </summary>
        /// <param name="key"></param>
        /// <param name="o"></param>
        public void DumpInfo(string key, object o)
        {
            JsonDictionary[key] = JsonConvert.SerializeObject(o, Formatting.None, _settings);
        }

        /// <summary>
        ///     Puts some superSaver into the dump as straight bytes
        /// </summary>
        /// <param name="key"></param>
        /// <param name="s"></param>
        public void DumpByteSaver(string key, SuperSaverBytesWithId s)
        {
            uint counter = 0;
            s.Serialise(ByteStore.MegaBytes, ref counter, 0, 1);
            JsonDictionary[key] = ByteStore.TruncateAsBase64(counter);
        }

        /// <summary>
        ///     Gets a superSaver as straight bytes
        /// </summary>
        /// <param name="key"></param>
        /// <param name="ss"></param>
        /// <returns></returns>
        public bool GetByteSaver(string key, out SuperSaverBytesWithId ss)
        {
            if (JsonDictionary.TryGetValue(key, out string bytes))
            {
                ss = new SuperSaverBytesWithId(false);

                // Possibly some history where we only held these as straight json text....
                try
                {
                    byte[] ser = bytes.EncodeFunction();
                    uint counter = 0;
                    ss.Deserialise(ser, ref counter, 1);
                    return true;
                }
                catch (FormatException fe)
                {
                    ss = null;
                    AdvLogger.LogException("Caught FormatException which probably relates to the utf8 conversion. Was data historically stored in this key (" + key + ") as a JSON text?", fe, LogOptions._AlertDevInGame);
                    return false;
                }
                catch (Exception e)
                {
                    ss = null;
                    AdvLogger.LogException("Caught exception. INVESTIGATE THIS.", e, LogOptions._AlertDevInGame);
                    return false;
                }
                
            }

            ss = null;
            return false;
        }

        /// <summary>
        ///     Puts some text straight ito the dump as bytes
        /// </summary>
        /// <param name="key"></param>
        /// <param name="utf8"></param>
        public void DumpBytes(string key, string utf8)
        {
            JsonDictionary[key] = utf8;
        }

        /// <summary>
        ///     Gets some text out of the dump as bytes
        /// </summary>
        /// <param name="key"></param>
        /// <param name="bytes"></param>
        public bool GetBytes(string key, out byte[] bytes)
        {
            if (JsonDictionary.TryGetValue(key, out string text1))
            {
                bytes = text1.EncodeFunction();
                return true;
            }

            bytes = null;
            return false;
        }

        /// <summary>
        ///     Fetch information out of the dump
        /// </summary>
        /// <param name="key"></param>
        /// <param name="t"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public bool GetInfo<T>(string key, out T t)
        {
            if (_blocked.Contains(key))
            {
                t = default(T);
                return false;
            }

            if (JsonDictionary.TryGetValue(key, out string text))
            {
                bool error = false;

                // this handler will catch our exception
                var settings = new JsonSerializerSettings { Converters = _settings.Converters, TypeNameHandling = _settings.TypeNameHandling, SerializationBinder = _settings.SerializationBinder };
                settings.Error = (sender, args) =>
                {
                    error = true;
                    AdvLogger.LogException("Handling an error in GetInfo.", args.ErrorContext.Error, LogOptions._AlertDevInGame);
                    args.ErrorContext.Handled = true;
                };

                t = JsonConvert.DeserializeObject<T>(text, settings);

                if (error)
                {
                    return false;
                }

                if (EqualityComparer<T>.Default.Equals(t, default(T)))
                {
                    return false;
                }

                return true;
            }

            t = default(T);
            return false;
        }

        /// <summary>
        ///     Returns true if the dump holds the key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool HasInfo(string key)
        {
            return JsonDictionary.ContainsKey(key);
        }

        /// <summary>
        ///     This class can be treated as empty - not needed for seualisation
        /// </summary>
        public bool IsEmpty => JsonDictionary.Count == 0;

        /// <summary>
        ///     Requests that a field is wiped
        /// </summary>
        /// <param name="key"></param>
        public void WipeField(string key)
        {
            if (JsonDictionary.ContainsKey(key))
            {
                JsonDictionary.Remove(key);
            }
        }

        /// <summary>
        ///     Stops flag the key from being accessed
        /// </summary>
        /// <param name="key"></param>
        public void BlockField(string key)
        {
            if (!_blocked.Contains(key))
            {
                _blocked.Add(key);
            }
        }

        /// <summary>
        ///     Allows flag the key from being accessed
        /// </summary>
        /// <param name="key"></param>
        public void UnblockField(string key)
        {
            _blocked.Remove(key);
        }

        /// <summary>
        ///     Goes through the given key. If it finds any un-deserialisable types, it will use the corrector to find the closest
        ///     possible alternative and will update the entry.
        /// </summary>
        public void SanitiseEntry(string key, ICorrector corrector)
        {
            if (JsonDictionary.ContainsKey(key))
            {
                JsonDictionary[key] = new ClassFinder(corrector).Sanitise(JsonDictionary[key]);
            }
        }

        /// <summary>
        ///     This might seem silly, since we are dealing with serialisable stuff. But the idea is to dup it externally,
        ///     so ot's not corrupted..
        /// </summary>
        /// <returns></returns>
        public MiscDataSerialisation DeepCopy()
        {
            var output = new MiscDataSerialisation();

            foreach (var innerItem in JsonDictionary)
            {
                output.JsonDictionary.Add(innerItem.Key, innerItem.Value);
            }

            return output;
        }
    }
}
