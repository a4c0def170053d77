// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.IO;
using System.Text;
using NVorbis;

namespace UnityEngine
{
    /// <summary>Turns WAV (PCM 8/16/24/32-bit or float) and Ogg Vorbis files into clips.</summary>
    internal static partial class AudioDecoding
    {
        /// <summary>Returns null when the data is not of the given type (UNKNOWN: guessed from the header).</summary>
        public static AudioClip Decode(string name, byte[] bytes, AudioType type)
        {
            if (type == AudioType.UNKNOWN)
                type = IsWav(bytes) ? AudioType.WAV : AudioType.OGGVORBIS;
            try
            {
                switch (type)
                {
                    case AudioType.WAV: return DecodeWav(name, bytes);
                    case AudioType.OGGVORBIS: return DecodeOgg(name, bytes);
                    default: return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool IsWav(byte[] b) =>
            b.Length >= 12 && Encoding.ASCII.GetString(b, 0, 4) == "RIFF" && Encoding.ASCII.GetString(b, 8, 4) == "WAVE";

        /// <summary>A data chunk that claims more bytes than the file holds is cut at the end of the file.</summary>
        private static AudioClip DecodeWav(string name, byte[] b)
        {
            if (!IsWav(b)) return null;
            int format = 0, channels = 0, rate = 0, bits = 0;
            int pos = 12;
            while (pos + 8 <= b.Length)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                int body = pos + 8;
                if (id == "fmt ")
                {
                    format = BitConverter.ToUInt16(b, body);
                    channels = BitConverter.ToUInt16(b, body + 2);
                    rate = BitConverter.ToInt32(b, body + 4);
                    bits = BitConverter.ToUInt16(b, body + 14);
                    // WAVE_FORMAT_EXTENSIBLE names the real format in its sub-format GUID.
                    if (format == 0xFFFE && size >= 26) format = BitConverter.ToUInt16(b, body + 24);
                }
                else if (id == "data")
                {
                    if (channels <= 0 || rate <= 0 || bits <= 0) return null;
                    int bytesPer = bits / 8;
                    int count = (Math.Min(size < 0 ? int.MaxValue : size, b.Length - body)) / (bytesPer * channels);
                    if (count <= 0) return null;
                    var data = new float[count * channels];
                    for (int i = 0; i < data.Length; i++)
                    {
                        int at = body + i * bytesPer;
                        if (format == 3 && bits == 32) data[i] = BitConverter.ToSingle(b, at);
                        else if (format == 3 && bits == 64) data[i] = (float)BitConverter.ToDouble(b, at);
                        else if (format != 1) return null;
                        else if (bits == 8) data[i] = (b[at] - 128) / 128f;
                        else if (bits == 16) data[i] = BitConverter.ToInt16(b, at) / 32768f;
                        else if (bits == 24) data[i] = ((b[at] << 8 | b[at + 1] << 16 | b[at + 2] << 24) >> 8) / 8388608f;
                        else if (bits == 32) data[i] = BitConverter.ToInt32(b, at) / 2147483648f;
                        else return null;
                    }
                    var clip = AudioClip.Create(name, count, channels, rate, false);
                    clip.SetData(data, 0);
                    return clip;
                }
                pos = body + size + (size & 1);
                if (size < 0) break;
            }
            return null;
        }

        private static AudioClip DecodeOgg(string name, byte[] bytes)
        {
            using (var reader = new VorbisReader(new MemoryStream(bytes), true))
            {
                int channels = reader.Channels;
                var all = new System.Collections.Generic.List<float>();
                var buffer = new float[4096 * channels];
                int read;
                while ((read = reader.ReadSamples(buffer, 0, buffer.Length)) > 0)
                    for (int i = 0; i < read; i++) all.Add(buffer[i]);
                int frames = all.Count / channels;
                if (frames <= 0) return null;
                var clip = AudioClip.Create(name, frames, channels, reader.SampleRate, false);
                clip.SetData(all.ToArray(), 0);
                return clip;
            }
        }
    }
}
