/*
 * Holds mesh data in the inherited lists and copies it into a Unity Mesh on request, with one lock
 * around every read or resize of those lists. Allocate sizes the lists under the lock, Do rebuilds
 * the whole mesh from them, and MeshColored or MeshVertsAdjusted refresh only some channels.
 * HasMesh is set by Do and cleared by Destroy, by EmptyTheMesh, or by Do when IsValid is false.
 * The constructor may leave OurMesh unset when mesh creation throws SecurityException.
 */
using SeltaVel.Common.ChunkCreators.Chunks.Utilities;
using SeltaVel.Core.Collections;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Threading;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using System;
using System.Security;
using UnityEngine;

namespace SeltaVel.Core.AssetReadWrite.Obj
{
    public class SafeMeshChunk : SafeMeshBase, ISafeMesh
    {
        public MeshUpdateCallback UpdateCallback { get; private set; }
        public Color32 SingleColor { get; set; } = Color.white;

        public bool HasMesh { get; private set; } = false;

        private readonly object _lock = new object();

        public SafeMeshChunk()
        {
            try
            {
                OurMesh = MeshHelp.EmptyMeshGen();
            }
            catch (SecurityException)
            {
                //Not on main thread, defer
            }

            UpdateCallback = new MeshUpdateCallback(this);
        }

        public override bool Immutable => false;

        /// <summary>
        /// Each vertex channel gets totalVerts entries and the triangle list gets totalTris, all
        /// under the lock so no copy into the mesh sees half-resized lists.
        /// </summary>
        public void Allocate(int totalVerts, int totalTris)
        {
            lock (_lock)
            {
                uv.Resize(totalVerts);
                vertices.Resize(totalVerts);
                normals.Resize(totalVerts);
                tangents.Resize(totalVerts);
                colors.Resize(totalVerts);
                triangles.Resize(totalTris);
            }
        }


        public override void Destroy(float timeDelay = 0)
        {
            base.Destroy(timeDelay);
            HasMesh = false;
        }

        [MainThread("The main thread callback")]
        public void Do()
        {
            // When IsValid is false, nothing is copied and HasMesh stays false.
            if (!IsValid)
            {
                //No mesh! It's already been removed
                HasMesh = false;
                return;
            }

            HasMesh = true;
            // Clearing first drops the old triangles, so the new vertex list can be shorter than
            // before without old indices pointing past its end.
            OurMesh.Clear();
            lock (_lock)
            {
                OurMesh.SetVertices(vertices);
                OurMesh.SetTriangles(triangles, 0);
                OurMesh.SetUVs(0, uv);
                OurMesh.SetNormals(normals);
                OurMesh.SetTangents(tangents);
                OurMesh.SetColors(colors);
            }

            OurMesh.RecalculateBounds();
        }

        public void MeshColored()
        {
            lock (_lock)
            {
                if (OurMesh != null)
                {
                    // Unity needs one color per vertex, so on a mismatch the mesh colors stay as
                    // they were and only a warning is logged.
                    if (OurMesh.vertexCount == colors.Count)
                    {
                        OurMesh.SetColors(colors);
                    }
                    else
                    {
                        AdvLogger.LogWarning($"MeshColored cannot run as mesh vertex count is {OurMesh.vertexCount} and color list count is {colors.Count}");
                    }
                }

            }
        }

        public void MeshVertsAdjusted()
        {
            lock (_lock)
            {
                // Triangles, UVs and colors are left untouched here, so this relies on the vertex
                // count being unchanged since the last Do.
                OurMesh.SetVertices(vertices);
                OurMesh.SetNormals(normals);
                OurMesh.SetTangents(tangents);
            }
        }

        public Mesh GetMesh()
        {
            return OurMesh;
        }

        public void EmptyTheMesh()
        {
            // HasMesh is cleared at once, but the mesh itself is emptied later on the main thread,
            // and repeat calls do nothing until Do sets the flag again.
            if (HasMesh)
            {
                HasMesh = false;
                GameEvents.Callbacks.DispatchToMainThread(() => MeshHelp.EmptyThisMesh(OurMesh));
            }
        }
    }
}
