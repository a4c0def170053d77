/*
 * Takes vertex, normal, triangle and UV data from the caller and rebuilds its own Unity Mesh in
 * one Apply call. The constructor tries to create that mesh and may leave it null when off the
 * main thread, in which case Apply creates it. Tangents are set after the tangent step, and
 * HasMesh turns true after the first Apply.
 */
using SeltaVel.Common.ChunkCreators.Chunks.Utilities;
using SeltaVel.Core.Unity;
using System.Collections.Generic;
using System.Security;
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite.Obj
{
    public class SafeMeshProcedural : SafeMeshBase, ISafeMesh
    {
        public override bool Immutable => false;
        public bool HasMesh { get; private set; } = false;
        public SafeMeshProcedural()
        {
            try
            {
                OurMesh = MeshHelp.EmptyMeshGen();
            }
            catch (SecurityException)
            {
                //Not on main thread, defer
            }
        }

        public Mesh GetMesh()
        {
            return OurMesh;
        }

        public void Apply(List<Vector3> newVertices, List<Vector3> newNormals, List<int> newTriangles, List<Vector2> newUvs, bool recalcNormals = false)
        {
            // The inputs are copied into the base lists, so later changes to the caller's lists do
            // not reach this mesh.
            vertices.Clear();
            vertices.AddRange(newVertices);
            normals.Clear();
            normals.AddRange(newNormals);
            triangles.Clear();
            triangles.AddRange(newTriangles);
            uv.Clear();
            uv.AddRange(newUvs);

            if (OurMesh == null)
            {
                OurMesh = MeshHelp.EmptyMeshGen();
            }

            // Clearing first lets the new vertex count differ from the old one without stale
            // triangle indices.
            OurMesh.Clear();
            OurMesh.SetVertices(vertices);
            OurMesh.SetTriangles(triangles, 0);
            OurMesh.SetNormals(normals);
            OurMesh.SetUVs(0, uv);

            if (recalcNormals)
            {
                OurMesh.RecalculateNormals();
                // Reading the recalculated normals back keeps the list in step with the mesh
                // before the tangent step.
                OurMesh.GetNormals(normals);
            }

            // The solver is built only for the effect of its constructor on this instance; the
            // object itself is not kept.
            new TangentSolver(this);
            OurMesh.SetTangents(tangents);
            HasMesh = true;
        }
    }
}
