// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A shader is only its name; Find always gives one.</summary>
    public partial class Shader : Object
    {
        private Shader(string shaderName)
        {
            name = shaderName;
        }

        /// <summary>
        /// Any name gives a new shader here, even a name no shader has. Unity's Shader.Find returns
        /// null when it finds no shader of that name.
        /// </summary>
        public static Shader Find(string name) => new Shader(name);
    }

    /// <summary>Material properties and keywords kept by name.</summary>
    public partial class Material : Object
    {
        private Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private Dictionary<string, float> _floats = new Dictionary<string, float>();
        private Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();
        private Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
        private List<string> _keywords = new List<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        /// <summary>Copies every property of source.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _colors = new Dictionary<string, Color>(source._colors);
            _floats = new Dictionary<string, float>(source._floats);
            _textures = new Dictionary<string, Texture>(source._textures);
            _scales = new Dictionary<string, Vector2>(source._scales);
            _offsets = new Dictionary<string, Vector2>(source._offsets);
            _keywords = new List<string>(source._keywords);
            enableInstancing = source.enableInstancing;
            renderQueue = source.renderQueue;
        }

        public Shader shader { get; set; }
        public bool enableInstancing { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }

        public void SetColor(string propertyName, Color value) { _colors[propertyName] = value; }
        public Color GetColor(string propertyName) => _colors.TryGetValue(propertyName, out var c) ? c : default(Color);

        public void SetFloat(string propertyName, float value) { _floats[propertyName] = value; }
        public float GetFloat(string propertyName) => _floats.TryGetValue(propertyName, out var f) ? f : 0f;

        public void SetTexture(string propertyName, Texture value) { _textures[propertyName] = value; }
        public Texture GetTexture(string propertyName) => _textures.TryGetValue(propertyName, out var t) ? t : null;

        public void SetTextureScale(string propertyName, Vector2 value) { _scales[propertyName] = value; }
        public Vector2 GetTextureScale(string propertyName) => _scales.TryGetValue(propertyName, out var v) ? v : new Vector2(1f, 1f);

        public void SetTextureOffset(string propertyName, Vector2 value) { _offsets[propertyName] = value; }
        public Vector2 GetTextureOffset(string propertyName) => _offsets.TryGetValue(propertyName, out var v) ? v : Vector2.zero;

        public void EnableKeyword(string keyword) { if (!_keywords.Contains(keyword)) _keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { _keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) => _keywords.Contains(keyword);
        /// <summary>
        /// In this stub shaderKeywords can only be read, but Unity's Material.shaderKeywords can
        /// also be set.
        /// </summary>
        public string[] shaderKeywords => _keywords.ToArray();
    }
}
