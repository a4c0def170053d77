// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
    /// <summary>Unity's numbering for the audio file types.</summary>
    public enum AudioType
    {
        UNKNOWN = 0,
        ACC = 1,
        AIFF = 2,
        MPEG = 13,
        OGGVORBIS = 14,
        WAV = 20
    }

    /// <summary>
    /// Interleaved float samples. Only Create (or a loader) gives a live clip; `new AudioClip()`
    /// is a clip Unity never made and counts as null.
    /// </summary>
    public partial class AudioClip : Object
    {
        private float[] _data = new float[0];

        public AudioClip() : base(false)
        {
        }

        /// <summary>Frames per channel.</summary>
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        /// <summary>lengthSamples counts frames per channel.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
            var clip = new AudioClip
            {
                name = name,
                samples = lengthSamples,
                channels = channels,
                frequency = frequency,
                _data = new float[lengthSamples * channels]
            };
            clip.MarkAlive();
            return clip;
        }

        /// <summary>
        /// Fills data from frame offsetSamples on; a read past the end wraps to the start, as Unity does.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (_data.Length == 0) return false;
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++) data[i] = _data[(start + i) % _data.Length];
            return true;
        }

        /// <summary>Writes data from frame offsetSamples on, wrapping past the end.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            if (_data.Length == 0) return false;
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++) _data[(start + i) % _data.Length] = data[i];
            return true;
        }
    }

    public static partial class AudioSettings
    {
        private static readonly Stopwatch Clock = Stopwatch.StartNew();

        /// <summary>The audio clock in seconds, running with real time.</summary>
        public static double dspTime => Clock.Elapsed.TotalSeconds;
    }

    /// <summary>
    /// Plays nothing. Keeps its settings, records every clip it is asked to play in Played, and
    /// reports isPlaying until the clip would have ended on the DSP clock (or the scheduled end, or Stop).
    /// </summary>
    public partial class AudioSource : Behaviour
    {
        private float _time;
        private bool _playing;
        private double _playStartDsp;
        private double _endDsp = double.PositiveInfinity;
        private double _oneShotEndDsp;

        /// <summary>Every clip given to Play, PlayScheduled or PlayOneShot, in order.</summary>
        public List<AudioClip> Played = new List<AudioClip>();

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }

        /// <summary>The scheduled end time on the DSP clock, or +infinity when none was set.</summary>
        public double ScheduledEndTime => _endDsp;

        public float time
        {
            get
            {
                if (!_playing || clip == null) return _time;
                double t = _time + (AudioSettings.dspTime - _playStartDsp) * pitch;
                if (clip.length <= 0f) return 0f;
                return loop ? (float)(t % clip.length) : (float)Math.Min(t, clip.length);
            }
            set
            {
                _time = value;
                _playStartDsp = AudioSettings.dspTime;
            }
        }

        public bool isPlaying
        {
            get
            {
                double now = AudioSettings.dspTime;
                if (now < _oneShotEndDsp) return true;
                if (!_playing || now >= _endDsp) return false;
                if (loop || clip == null || pitch == 0f) return clip != null;
                return now < _playStartDsp + (clip.length - _time) / Math.Abs(pitch);
            }
        }

        public void Play() { PlayScheduled(AudioSettings.dspTime); }

        public void PlayScheduled(double dspTime)
        {
            Played.Add(clip);
            _playing = true;
            _playStartDsp = dspTime;
            _endDsp = double.PositiveInfinity;
        }

        public void SetScheduledEndTime(double dspTime) { _endDsp = dspTime; }

        public void Stop()
        {
            _playing = false;
            _time = 0f;
            _oneShotEndDsp = 0;
        }

        public void Pause()
        {
            _time = time;
            _playing = false;
        }

        public void UnPause() { _playing = true; _playStartDsp = AudioSettings.dspTime; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Played.Add(clip);
            if (clip != null && pitch != 0f)
                _oneShotEndDsp = Math.Max(_oneShotEndDsp, AudioSettings.dspTime + clip.length / Math.Abs(pitch));
        }
    }
}
