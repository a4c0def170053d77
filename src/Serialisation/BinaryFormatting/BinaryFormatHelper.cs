/*
 * Turns an object graph into deflate-compressed BinaryFormatter bytes and back. ToBytes and
 * FromBytes each get a fresh formatter from GetFormatter, which registers surrogates for Unity's
 * Color, Vector4, Vector3 and Quaternion so those structs are written as named float fields. The
 * two directions mirror each other: bytes passed to FromBytes must come from ToBytes, because the
 * formatter stream is wrapped in deflate compression on the way out and unwrapped on the way in.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SeltaVel.Core.Logger;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace SeltaVel.Core.Serialisation.BinaryFormatting
{
    public static class BinaryFormatHelper
    {
        public static byte[] ToBytes(object obj)
        {
            var binaryFormatter = GetFormatter();
            using (var memoryStream = new MemoryStream())
            {
                Stopwatch stopWatch = Stopwatch.StartNew();

                byte[] bytes;
                // The deflate stream is disposed before ToArray so that its final compressed block
                // is flushed into memoryStream. ToArray still works after that disposal closes the
                // inner stream.
                using (var deflateStream = new DeflateStream(memoryStream, CompressionLevel.Optimal))
                {
                    binaryFormatter.Serialize(deflateStream, obj);
                }
                bytes = memoryStream.ToArray();
                // Size is reported in kilobytes to two decimal places; for example, 2560 bytes
                // logs as 2.5 KB.
                AdvLogger.LogInfo($"Serialized {obj}, size: {bytes.Length/1024f:0.##} KB", LogOptions.None);
                return bytes;
            }
        }

        /// <summary>
        /// A new formatter and selector are built on every call, so callers never share one. The
        /// surrogates apply under every streaming context state.
        /// </summary>
        public static BinaryFormatter GetFormatter()
        {
            var bf = new BinaryFormatter();
            var ss = new SurrogateSelector();

            var colorSS = new ColorSerializationSurrogate();
            var vector4SS = new Vector4SerializationSurrogate();
            var vector3SS = new Vector3SerializationSurrogate();
            var quaternionSS = new QuaternionSerializationSurrogate();

            ss.AddSurrogate(typeof(Color), new StreamingContext(StreamingContextStates.All), colorSS);
            ss.AddSurrogate(typeof(Vector4), new StreamingContext(StreamingContextStates.All), vector4SS);
            ss.AddSurrogate(typeof(Vector3), new StreamingContext(StreamingContextStates.All), vector3SS);
            ss.AddSurrogate(typeof(Quaternion), new StreamingContext(StreamingContextStates.All), quaternionSS);

            bf.SurrogateSelector = ss;

            return bf;
        }

        public static T FromBytes<T>(byte[] bytes)
        {
            var bf = BinaryFormatHelper.GetFormatter();

            using (var memoryStream = new MemoryStream(bytes))
            {
                using (var deflateStream = new DeflateStream(memoryStream, CompressionMode.Decompress))
                {
                    // The cast throws InvalidCastException if the stored root object is not a T.
                    // Input that did not come from ToBytes fails during the read.
                    return (T) bf.Deserialize(deflateStream);
                }
            }
        }
    }


    #region surrogates

    /// <summary>
    /// Saves the four channels under r, g, b and a, and SetObjectData must read back the same
    /// names.
    /// </summary>
    sealed class ColorSerializationSurrogate : ISerializationSurrogate
    {
        // Method called to serialize a Color object.
        public void GetObjectData(System.Object obj,
            SerializationInfo info, StreamingContext context)
        {
            Color cl = (Color) obj;
            info.AddValue("r", cl.r);
            info.AddValue("g", cl.g);
            info.AddValue("b", cl.b);
            info.AddValue("a", cl.a);
        }

        // Method called to deserialize a Color object.
        public System.Object SetObjectData(System.Object obj,
            SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            // obj arrives boxed, and unboxing makes a copy. The fields are set on that copy, which
            // is then boxed again and returned; the returned value is the one the formatter keeps.
            Color cl = (Color) obj;
            cl.r = info.GetSingle("r");
            cl.g = info.GetSingle("g");
            cl.b = info.GetSingle("b");
            cl.a = info.GetSingle("a");
            obj = cl;
            return obj;
        }
    }

    /// <summary>
    /// Same pattern as the Color surrogate, using fields x, y, z and w.
    /// </summary>
    sealed class Vector4SerializationSurrogate : ISerializationSurrogate
    {
        // Method called to serialize a Vector4 object.
        public void GetObjectData(System.Object obj,
            SerializationInfo info, StreamingContext context)
        {
            Vector4 v = (Vector4) obj;
            info.AddValue("x", v.x);
            info.AddValue("y", v.y);
            info.AddValue("z", v.z);
            info.AddValue("w", v.w);
        }

        // Method called to deserialize a Vector4 object.
        public System.Object SetObjectData(System.Object obj,
            SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            Vector4 v = (Vector4) obj;
            v.x = info.GetSingle("x");
            v.y = info.GetSingle("y");
            v.z = info.GetSingle("z");
            v.w = info.GetSingle("w");
            obj = v;
            return obj;
        }
    }

    /// <summary>
    /// Only three fields are stored, since a Vector3 has no w.
    /// </summary>
    sealed class Vector3SerializationSurrogate : ISerializationSurrogate
    {
        // Method called to serialize a Vector3 object.
        public void GetObjectData(System.Object obj,
            SerializationInfo info, StreamingContext context)
        {
            Vector3 vc = (Vector3) obj;
            info.AddValue("x", vc.x);
            info.AddValue("y", vc.y);
            info.AddValue("z", vc.z);
        }

        // Method called to deserialize a Vector3 object.
        public System.Object SetObjectData(System.Object obj,
            SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            Vector3 vc = (Vector3) obj;
            vc.x = info.GetSingle("x");
            vc.y = info.GetSingle("y");
            vc.z = info.GetSingle("z");
            obj  = vc;
            return obj;
        }
    }

    /// <summary>
    /// Stores the raw x, y, z and w components, so the rotation round-trips exactly without any
    /// conversion.
    /// </summary>
    sealed class QuaternionSerializationSurrogate : ISerializationSurrogate
    {
        // Method called to serialize a Quaternion object.
        public void GetObjectData(System.Object obj,
            SerializationInfo info, StreamingContext context)
        {
            Quaternion q = (Quaternion) obj;
            info.AddValue("x", q.x);
            info.AddValue("y", q.y);
            info.AddValue("z", q.z);
            info.AddValue("w", q.w);
        }

        // Method called to deserialize a Quaternion object.
        public System.Object SetObjectData(System.Object obj,
            SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
            Quaternion q = (Quaternion) obj;
            q.x = info.GetSingle("x");
            q.y = info.GetSingle("y");
            q.z = info.GetSingle("z");
            q.w = info.GetSingle("w");
            obj = q;
            return obj;
        }
    }

    #endregion
}
