/*
 * Describes a mesh wrapper that exposes vertex, normal, triangle, tangent, UV and colour lists,
 * gives out a Unity Mesh, recolours it, and can be destroyed, optionally after a delay.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite.Obj
{
    public interface ISafeMesh
    {
        int VertCount { get; }

        int TriCount { get; }

        void Destroy( float timeOut = 0f );

        List<Vector3> vertices { get; }

        List<Vector3> normals { get; }

        List<int> triangles { get; }

        List<Vector4> tangents { get; }

        List<Vector2> uv { get; }

        List<Color32> colors { get; }

        Mesh GetMesh();

        bool HasMesh { get; }

        void Recolor( Color color );
    }
}
