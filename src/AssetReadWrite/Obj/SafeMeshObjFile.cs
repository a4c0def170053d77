/*
 * Collects mesh data in the base lists and builds a Unity Mesh from them lazily. GetMesh creates
 * and fills a new mesh named by _meshName when IsValid is false, and otherwise returns the cached
 * one. Normals and bounds are recalculated only when their flags are set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite.Obj
{
    public class SafeMeshObjFile : SafeMeshBase, ISafeMesh
    {
        public string _meshName;

        public bool HasMesh => true;

        public override bool Immutable => true;

        public bool RecalculateTheNormals { get; set; } = false;

        public bool RecalculateTheBounds { get; set; } = false;

        public SafeMeshObjFile(string name = "")
        {
            _meshName = name;
        }

        public void SetTriangles(int[] newTriangles, int subMeshIndex)
        {
            // subMeshIndex is not used; the given indices replace the whole triangle list.
            triangles.Clear();
            triangles.AddRange(newTriangles);
        }

        private Mesh GenMesh(string name, ref Mesh m)
        {
            m.name = name;
            // Colors are not copied into the mesh.
            m.SetVertices(vertices);
            m.SetTriangles(triangles, 0);
            m.SetUVs(0, uv);
            m.SetNormals(normals);
            m.SetTangents(tangents);

            if (RecalculateTheNormals)
            {
                m.RecalculateNormals();
                // Reading the recalculated normals back keeps the normals list in step with the
                // mesh.
                m.GetNormals(normals);
            }

            if (RecalculateTheBounds)
            {
                m.RecalculateBounds();
            }


            // The same mesh passed in is filled in place and returned.
            return m;
        }

        public Mesh GetMesh()
        {
            if (!IsValid)
            {
                OurMesh = new Mesh();
                GenMesh(_meshName, ref OurMesh);
                return OurMesh;
            }

            return OurMesh;
        }

        public void RecalcNormalsNow()
        {
            GetMesh();
        }
    }
}
