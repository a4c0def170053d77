/*
 * Wraps an existing Unity Mesh and copies its data into the base lists once, at construction, then
 * reports a mesh and counts as immutable.
 */
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite.Obj
{
    public class SafeMeshImmutable : SafeMeshBase, ISafeMesh
    {
        public SafeMeshImmutable(Mesh mesh)
        {
            OurMesh = mesh;

            mesh.GetUVs(0, uv);
            mesh.GetVertices(vertices);
            mesh.GetNormals(normals);
            // Only the triangles of submesh 0 are copied.
            mesh.GetTriangles(triangles, 0);
            mesh.GetTangents(tangents);
            mesh.GetColors(colors);
        }

        public Mesh GetMesh()
        {
            return OurMesh;
        }

        public bool HasMesh => true;

        public override bool Immutable => true;
    }
}
