using System.Collections.Generic;
using SeltaVel.Common.ChunkCreators.Chunks.Utilities;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Logger;
using UnityEngine;

namespace SeltaVel.Core.Unity.MeshMaking
{
    /// <summary>
    /// Mesh combining helper.
    /// </summary>
    public static class MeshCombiner
    {
        /// <summary>
        /// Combines the instances.
        /// </summary>
        /// <param name="masterMesh">Combined mesh that'll recieve the combination data.</param>
        /// <param name="instances">List of combining meshes.</param>
        public static void Combine(SafeMeshChunk masterMesh, List<CombinerInstance> instances)
        {
            // With an invalid master mesh, both the master and all instances are left untouched.
            if (!masterMesh.IsValid)
            {
                AdvLogger.LogWarning("'MeshCombiner.Combine()' failed because the master mesh is invalid, should we call " +
                    "'masterMesh.GetMesh()' to make it valid or should we abort?", LogOptions.PopupDev | LogOptions.StackTrace);

                return;
            }

            // First number is amount of vertices.
            int vertexTotal = 0;

            // Second number is amount of triangle indices.
            int triangleTotal = 0;

            // Sizes the master mesh once for all non-null instances so every write below stays
            // inside the allocated arrays. TriCount counts indices, not triangles.
            for (int i = 0; i < instances.Count; i++)
            {
                if (instances[i].Mesh != null)
                {
                    vertexTotal += instances[i].Mesh.VertCount;
                    triangleTotal += instances[i].Mesh.TriCount;
                }
            }

            // Prepare the arrays that need allocation within master mesh.
            masterMesh.Allocate(vertexTotal, triangleTotal);

            int vertexOffset = 0;
            int triangleOffset = 0;

            // Null meshes are skipped in both passes, so the totals and offsets agree.
            for (int i = 0; i < instances.Count; i++)
            {
                CombinerInstance combinerInstance = instances[i];
                if (combinerInstance.Mesh != null)
                {
                    // Instance-specific TRS matrix, we'll apply it on all vertices.
                    Matrix4x4 trs = combinerInstance.Trs;
                    
                    // Rotation from the instance-specific TRS matrix.
                    Quaternion rot = trs.rotation;

                    // Mesh which we'll pull vertices from.
                    ISafeMesh safeMeshInterface = combinerInstance.Mesh;

                    // Scale from the instance-specific TRS matrix.
                    Vector3 myScale = trs.lossyScale;

                    bool hasColor = combinerInstance.GetColorToApply(out Color32 color);
                    
                    // Apply triangle indices first, offset by the vertices already written.
                    for (int tris = 0; tris < safeMeshInterface.TriCount; tris++)
                    {
                        // This runs before the vertex loop, so vertexOffset still holds this
                        // instance's first vertex. Example: after a 24-vertex instance, the next
                        // instance's index 0 becomes 24.
                        masterMesh.triangles[triangleOffset++] = vertexOffset + safeMeshInterface.triangles[tris];
                    }

                    // Then apply vertices while transforming them with instance-specific
                    // TRS matrix.
                    for (int verts = 0; verts < safeMeshInterface.VertCount; verts++)
                    {
                        // Apply TRS matrix.
                        masterMesh.vertices[vertexOffset] = trs.MultiplyPoint3x4(safeMeshInterface.vertices[verts]);

                        // Apply rotation.
                        masterMesh.normals[vertexOffset] = rot * safeMeshInterface.normals[verts].ScaleNormal(myScale);
                        // Normals get the scale and then the rotation, while tangents get only the
                        // rotation. Neither gets the translation.
                        masterMesh.tangents[vertexOffset] = safeMeshInterface.tangents[verts].TangentRotate(rot);

                        // Apply uv coordinates.
                        masterMesh.uv[vertexOffset] = safeMeshInterface.uv[verts];

                        // Without a colour, the master's colour entries keep whatever Allocate
                        // left in them.
                        if (hasColor)
                        {
                            masterMesh.colors[vertexOffset] = color;
                        }

                        vertexOffset++;
                    }

                    combinerInstance.CleanUp();
                }
            }

            // Runs only after every instance has been written.
            masterMesh.UpdateCallback.Enqueue();
        }
    }
}
