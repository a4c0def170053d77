// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
        public float time { get; set; }
        public float value { get; set; }
    }

    /// <summary>Keys sorted by time; Evaluate interpolates linearly and holds the end values outside.</summary>
    public partial class AnimationCurve
    {
        private readonly List<Keyframe> _keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get => _keys.ToArray();
            set { _keys.Clear(); _keys.AddRange((value ?? new Keyframe[0]).OrderBy(k => k.time)); }
        }

        public int length => _keys.Count;
        public Keyframe this[int index] => _keys[index];

        /// <summary>Returns the new key's index, or -1 when a key already sits at that time.</summary>
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        public int AddKey(Keyframe key)
        {
            if (_keys.Any(k => k.time == key.time)) return -1;
            int i = _keys.FindIndex(k => k.time > key.time);
            if (i < 0) i = _keys.Count;
            _keys.Insert(i, key);
            return i;
        }

        public float Evaluate(float time)
        {
            if (_keys.Count == 0) return 0f;
            if (time <= _keys[0].time) return _keys[0].value;
            for (int i = 1; i < _keys.Count; i++)
            {
                if (time <= _keys[i].time)
                {
                    Keyframe a = _keys[i - 1], b = _keys[i];
                    return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
                }
            }
            return _keys[_keys.Count - 1].value;
        }
    }
}
