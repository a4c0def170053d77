// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Fetches a URL: file:// is read from disk at once, http(s) on a background thread (a
    /// coroutine yielding it waits until isDone). HttpRedirectBase, when set (e.g.
    /// "http://localhost:8080"), replaces the scheme, host and port of every http(s) URL, so tests
    /// can serve requests locally.
    /// </summary>
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        public static string HttpRedirectBase { get; set; }

        private volatile bool _isDone;
        private byte[] _bytes = new byte[0];
        private string _error;

        public WWW(string url)
        {
            this.url = url;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                Finish(null, "Malformed URL");
                return;
            }
            if (uri.IsFile)
            {
                try { Finish(File.ReadAllBytes(uri.LocalPath), null); }
                catch (Exception e) { Finish(null, "Cannot connect to destination host: " + e.Message); }
                return;
            }
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                Finish(null, "Unsupported protocol");
                return;
            }
            if (HttpRedirectBase != null)
                uri = new Uri(HttpRedirectBase.TrimEnd('/') + uri.PathAndQuery);
            var thread = new Thread(() => Fetch(uri)) { IsBackground = true, Name = "WWW " + url };
            thread.Start();
        }

        private void Fetch(Uri uri)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(uri);
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var stream = response.GetResponseStream())
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    Finish(memory.ToArray(), null);
                }
            }
            catch (WebException e) when (e.Response is HttpWebResponse r)
            {
                Finish(null, (int)r.StatusCode + " " + r.StatusDescription);
            }
            catch (Exception e)
            {
                Finish(null, e.Message);
            }
        }

        private void Finish(byte[] data, string error)
        {
            _bytes = data ?? new byte[0];
            _error = error;
            _isDone = true;
        }

        public string url { get; }
        public bool isDone => _isDone;
        public float progress => _isDone ? 1f : 0f;
        public override bool keepWaiting => !_isDone;

        /// <summary>Null on success.</summary>
        public string error => _isDone ? _error : null;
        public byte[] bytes => _isDone ? _bytes : new byte[0];
        public int bytesDownloaded => bytes.Length;

        /// <summary>UTF-8 without a leading byte order mark; empty after an error.</summary>
        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');

        /// <summary>A new texture decoded from the bytes each time it is read.</summary>
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public AudioClip GetAudioClip() => GetAudioClip(true, false, AudioType.UNKNOWN);
        public AudioClip GetAudioClip(bool threeD) => GetAudioClip(threeD, false, AudioType.UNKNOWN);
        public AudioClip GetAudioClip(bool threeD, bool stream) => GetAudioClip(threeD, stream, AudioType.UNKNOWN);

        /// <summary>Decodes WAV or Ogg Vorbis; null when the bytes do not decode.</summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            return AudioDecoding.Decode(Path.GetFileNameWithoutExtension(url.Split('?')[0]), bytes, audioType);
        }

        public void Dispose()
        {
        }
    }
}
