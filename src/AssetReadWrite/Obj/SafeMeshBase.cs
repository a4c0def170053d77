using System.Collections.Generic;
using SeltaVel.Core.Collections;
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite.Obj
{
    /// <summary>
    /// Shared part of the SafeMesh holders: the editable data lists and the Unity mesh they feed.
    /// Each subclass decides when the lists reach OurMesh.
    /// </summary>
    public abstract class SafeMeshBase : IValid
    {
        /// <summary>
        /// A field rather than a property, so subclasses can pass it by ref.
        /// </summary>
        protected Mesh OurMesh;

        private static Mesh _emptyMesh;

        /// <summary>
        /// One shared mesh with no data, made on first use, which has to be on the main thread.
        /// </summary>
        protected static Mesh EmptyMesh => _emptyMesh != null ? _emptyMesh : (_emptyMesh = new Mesh());

        /// <summary>
        /// Unity's null check, so a destroyed mesh also counts as missing.
        /// </summary>
        public bool IsValid => OurMesh != null;

        public abstract bool Immutable { get; }

        public List<Vector3> vertices { get; } = new List<Vector3>();

        public List<Vector3> normals { get; } = new List<Vector3>();

        public List<int> triangles { get; } = new List<int>();

        public List<Vector4> tangents { get; } = new List<Vector4>();

        public List<Vector2> uv { get; } = new List<Vector2>();

        public List<Color32> colors { get; } = new List<Color32>();

        public int VertCount => vertices.Count;

        /// <summary>
        /// Counts triangle indices, three per triangle.
        /// </summary>
        public int TriCount => triangles.Count;

        public virtual void Destroy(float timeOut = 0f)
        {
            if (OurMesh != null)
            {
                Object.Destroy(OurMesh, timeOut);
            }
        }

        /// <summary>
        /// Gives every vertex the colour in the colour list; the mesh takes it on its next update.
        /// </summary>
        public void Recolor(Color color)
        {
            colors.Resize(VertCount, true, (Color32)color);
        }
    }
}
