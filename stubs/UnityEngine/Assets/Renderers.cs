// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Holds the mesh a renderer would draw. Nothing is drawn.</summary>
    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>Like Unity, reading mesh with none assigned gives a new empty mesh (kept). The assigned mesh is not copied.</summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null) sharedMesh = new Mesh();
                return sharedMesh;
            }
            set => sharedMesh = value;
        }
    }

    /// <summary>Renderer settings kept as plain values.</summary>
    public partial class Renderer : Component
    {
        private Material[] _sharedMaterials = new Material[0];
        private bool _instanced;

        public bool enabled { get; set; } = true;
        public Bounds bounds { get; set; }

        public Material[] sharedMaterials
        {
            get => (Material[])_sharedMaterials.Clone();
            set { _sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone(); _instanced = false; }
        }

        public Material sharedMaterial
        {
            get => _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null;
            set => sharedMaterials = new[] { value };
        }

        /// <summary>As in Unity, the first read copies the shared materials so this renderer owns them.</summary>
        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    _sharedMaterials = _sharedMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                    _instanced = true;
                }
                return (Material[])_sharedMaterials.Clone();
            }
            set { sharedMaterials = value; _instanced = true; }
        }

        public Material material
        {
            get { var m = materials; return m.Length > 0 ? m[0] : null; }
            set => materials = new[] { value };
        }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    /// <summary>Keeps the positions it is given.</summary>
    public partial class LineRenderer : Renderer
    {
        private List<Vector3> _positions = new List<Vector3>();

        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        /// <summary>Growing pads with zero vectors; shrinking drops the last positions.</summary>
        public int positionCount
        {
            get => _positions.Count;
            set
            {
                if (value < _positions.Count) _positions.RemoveRange(value, _positions.Count - value);
                while (_positions.Count < value) _positions.Add(Vector3.zero);
            }
        }

        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
        public Vector3 GetPosition(int index) => _positions[index];

        /// <summary>Sets at most positionCount positions, as Unity does.</summary>
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < _positions.Count; i++) _positions[i] = positions[i];
        }

        public int GetPositions(Vector3[] positions)
        {
            int n = Mathf.Min(positions.Length, _positions.Count);
            for (int i = 0; i < n; i++) positions[i] = _positions[i];
            return n;
        }
    }

    /// <summary>3D text as plain values.</summary>
    public partial class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
    }
}
