// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System.Collections.Generic;
using System.Linq;
using System.Security;

namespace UnityEngine
{
    /// <summary>
    /// Mesh as plain lists. Like Unity: it can only be created on the main thread (SecurityException
    /// otherwise), per-vertex channels must be empty or match the vertex count, and triangle indices
    /// must stay inside the vertex list (a bad set is logged as an error and ignored).
    /// </summary>
    public partial class Mesh : Object
    {
        private List<Vector3> _vertices = new List<Vector3>();
        private List<Vector3> _normals = new List<Vector3>();
        private List<Vector4> _tangents = new List<Vector4>();
        private List<Color> _colors = new List<Color>();
        private List<List<Vector2>> _uvs = Enumerable.Range(0, 8).Select(i => new List<Vector2>()).ToList();
        private List<List<int>> _subMeshes = new List<List<int>> { new List<int>() };
        private Bounds _bounds;

        public Mesh()
        {
            if (!UnityThread.IsMainThread)
                throw new SecurityException("Mesh can only be created on the main thread.");
        }

        public bool isDynamic { get; private set; }
        public void MarkDynamic() { isDynamic = true; }

        public int vertexCount => _vertices.Count;

        public int subMeshCount
        {
            get => _subMeshes.Count;
            set
            {
                while (_subMeshes.Count < value) _subMeshes.Add(new List<int>());
                if (value >= 0 && _subMeshes.Count > value) _subMeshes.RemoveRange(value, _subMeshes.Count - value);
            }
        }

        public Bounds bounds { get => _bounds; set => _bounds = value; }

        public Vector3[] vertices { get => _vertices.ToArray(); set => SetVertices(value?.ToList() ?? new List<Vector3>()); }
        public Vector3[] normals { get => _normals.ToArray(); set => SetNormals(value?.ToList() ?? new List<Vector3>()); }
        public Vector4[] tangents { get => _tangents.ToArray(); set => SetTangents(value?.ToList() ?? new List<Vector4>()); }
        public Color[] colors { get => _colors.ToArray(); set => SetColors(value?.ToList() ?? new List<Color>()); }
        public Color32[] colors32 { get => _colors.Select(c => (Color32)c).ToArray(); set => SetColors(value?.ToList() ?? new List<Color32>()); }
        public Vector2[] uv { get => _uvs[0].ToArray(); set => SetUVs(0, value?.ToList() ?? new List<Vector2>()); }
        public Vector2[] uv2 { get => _uvs[1].ToArray(); set => SetUVs(1, value?.ToList() ?? new List<Vector2>()); }
        public Vector2[] uv3 { get => _uvs[2].ToArray(); set => SetUVs(2, value?.ToList() ?? new List<Vector2>()); }
        public Vector2[] uv4 { get => _uvs[3].ToArray(); set => SetUVs(3, value?.ToList() ?? new List<Vector2>()); }

        /// <summary>All submeshes' indices in order; setting makes a single submesh.</summary>
        public int[] triangles
        {
            get => _subMeshes.SelectMany(s => s).ToArray();
            set
            {
                subMeshCount = 1;
                SetTriangles(value ?? new int[0], 0);
            }
        }

        public void SetVertices(List<Vector3> inVertices)
        {
            int maxIndex = _subMeshes.SelectMany(s => s).DefaultIfEmpty(-1).Max();
            if (inVertices.Count <= maxIndex)
            {
                Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
                return;
            }
            // A new vertex count resizes the other channels that hold data (cut, or padded with zeros).
            _vertices.Clear();
            _vertices.AddRange(inVertices);
            Fit(_normals);
            Fit(_tangents);
            Fit(_colors);
            foreach (var uvList in _uvs) Fit(uvList);
        }

        private void Fit<T>(List<T> channel)
        {
            if (channel.Count == 0 || channel.Count == _vertices.Count) return;
            if (channel.Count > _vertices.Count) channel.RemoveRange(_vertices.Count, channel.Count - _vertices.Count);
            else channel.AddRange(new T[_vertices.Count - channel.Count]);
        }

        public void GetVertices(List<Vector3> outVertices) { outVertices.Clear(); outVertices.AddRange(_vertices); }

        public void SetNormals(List<Vector3> inNormals) { SetChannel(_normals, inNormals, "normals"); }
        public void GetNormals(List<Vector3> outNormals) { outNormals.Clear(); outNormals.AddRange(_normals); }

        public void SetTangents(List<Vector4> inTangents) { SetChannel(_tangents, inTangents, "tangents"); }
        public void GetTangents(List<Vector4> outTangents) { outTangents.Clear(); outTangents.AddRange(_tangents); }

        public void SetColors(List<Color> inColors) { SetChannel(_colors, inColors, "colors"); }
        public void SetColors(List<Color32> inColors) { SetChannel(_colors, inColors.Select(c => (Color)c).ToList(), "colors"); }
        public void GetColors(List<Color> outColors) { outColors.Clear(); outColors.AddRange(_colors); }
        public void GetColors(List<Color32> outColors) { outColors.Clear(); outColors.AddRange(_colors.Select(c => (Color32)c)); }

        public void SetUVs(int channel, List<Vector2> inUvs) { SetChannel(_uvs[channel], inUvs, "uv"); }
        public void GetUVs(int channel, List<Vector2> outUvs) { outUvs.Clear(); outUvs.AddRange(_uvs[channel]); }

        private void SetChannel<T>(List<T> channel, List<T> values, string what)
        {
            if (values.Count != 0 && values.Count != _vertices.Count)
            {
                Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                return;
            }
            channel.Clear();
            channel.AddRange(values);
        }

        public void SetTriangles(int[] inTriangles, int submesh, bool calculateBounds = true) { SetTriangles(inTriangles.ToList(), submesh, calculateBounds); }

        public void SetTriangles(List<int> inTriangles, int submesh, bool calculateBounds = true)
        {
            if (submesh < 0 || submesh >= _subMeshes.Count)
            {
                Debug.LogError("Failed setting triangles. Submesh index is out of bounds.");
                return;
            }
            if (inTriangles.Count % 3 != 0)
            {
                Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
                return;
            }
            if (inTriangles.Any(i => i < 0 || i >= _vertices.Count))
            {
                Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                return;
            }
            _subMeshes[submesh] = new List<int>(inTriangles);
            if (calculateBounds) RecalculateBounds();
        }

        public int[] GetTriangles(int submesh) => _subMeshes[submesh].ToArray();

        public void GetTriangles(List<int> outTriangles, int submesh) { outTriangles.Clear(); outTriangles.AddRange(_subMeshes[submesh]); }

        /// <summary>Empties every channel and the indices (Unity keeps the submesh count).</summary>
        public void Clear()
        {
            // Unity's Mesh.Clear takes an optional keepVertexLayout argument, true by default, but
            // this stub's Clear takes no argument.
            _vertices.Clear();
            _normals.Clear();
            _tangents.Clear();
            _colors.Clear();
            foreach (var uvList in _uvs) uvList.Clear();
            foreach (var s in _subMeshes) s.Clear();
            _bounds = default(Bounds);
        }

        public void RecalculateBounds()
        {
            if (_vertices.Count == 0)
            {
                _bounds = default(Bounds);
                return;
            }
            Vector3 min = _vertices[0], max = _vertices[0];
            foreach (var v in _vertices)
            {
                min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
                max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
            }
            _bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Each vertex normal is the normalised sum of the (area-weighted) face normals of its triangles.</summary>
        public void RecalculateNormals()
        {
            var sums = new Vector3[_vertices.Count];
            foreach (var tris in _subMeshes)
            {
                for (int i = 0; i + 2 < tris.Count; i += 3)
                {
                    Vector3 a = _vertices[tris[i]], b = _vertices[tris[i + 1]], c = _vertices[tris[i + 2]];
                    Vector3 n = Vector3.Cross(b - a, c - a);
                    sums[tris[i]] += n;
                    sums[tris[i + 1]] += n;
                    sums[tris[i + 2]] += n;
                }
            }
            _normals.Clear();
            _normals.AddRange(sums.Select(s => s.normalized));
        }
    }
}
