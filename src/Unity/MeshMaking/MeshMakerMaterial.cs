/*
 * Owns one child GameObject with a MeshFilter and MeshRenderer for one material, and rebuilds its
 * combined mesh from the MeshInfo entries that use that material. InitiateInMainThread must run
 * first, since it creates Mesh. MakeMesh then filters the infos, applies the vertex cap and hands
 * the instances to MeshCombiner.Combine.
 */
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Id;
using SeltaVel.Core.Threading;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace SeltaVel.Core.Unity.MeshMaking
{
    public class MeshMakerMaterial
    {
        /// <summary>
        /// Cap on summed vertex counts per combined mesh; the check uses &gt;=, so the kept total
        /// stays at most 59,999.
        /// </summary>
        private static int _vertLimit = 60000;
        
        public readonly ComponentId MaterialReference;
        private readonly IMaterialFinder _materialFinder;
        private MeshFilter _filter;

        public SafeMeshChunk Mesh;

        private MeshRenderer _renderer;
        public bool IsInitiated = false;

        public static Func<ComponentId, Material> FnGetMaterial;
        
        public Transform Transform { get; }

        public MeshMakerMaterial(Transform transform, ComponentId meshInfoMaterialReference, IMaterialFinder materialFinder)
        {
            MaterialReference = meshInfoMaterialReference;
            _materialFinder = materialFinder;
            Transform = transform;
        }

        public void Destroy()
        {
            // Null-safe when the mesh was never initiated.
            Mesh?.Destroy(0f);
        }

        public void SetRendererActive(bool toApply)
        {
            if (_renderer != null)
            {
                _renderer.enabled = toApply;
            }
        }

        public void MakeMesh(List<MeshInfo> meshInfoList)
        {
            // Deferred query: Count() and the foreach each run the filter over meshInfoList again.
            IEnumerable<MeshInfo> infoList = from t in meshInfoList
                                             where t.MaterialReference == MaterialReference
                                             select t;

            List<CombinerInstance> list = new List<CombinerInstance>(infoList.Count());

            int vertexCount = 0;

            foreach (MeshInfo meshInfo in infoList)
            {
                meshInfo.CurrentlyDisplayedColor = meshInfo.Color.Color;

                // An info that would reach the limit is skipped and not counted, so a later one that
                // fits is kept. Example: 59,000 plus 2,000 is skipped, and a following 100 is kept.
                if (vertexCount + meshInfo.VertexCount >= _vertLimit) continue; 

                vertexCount += meshInfo.VertexCount;
                
                list.Add(
                    new CombinerInstance(
                        meshInfo.Mesh,
                        Matrix4x4.TRS(meshInfo.AdjPos, 
                            meshInfo.AdjRot,
                            meshInfo.AdjScale),
                        meshInfo.CurrentlyDisplayedColor));
            }

            // Combine reads Mesh.IsValid, so Mesh must already have been created by
            // InitiateInMainThread.
            MeshCombiner.Combine(Mesh, list);
        }

        [MainThread("Must be called on the main thread")]
        public void InitiateInMainThread()
        {
            // Calls after the first do nothing.
            if (!IsInitiated)
            {
                Mesh = new SafeMeshChunk();

                IsInitiated = true;
                // The child sits at the parent's origin with no rotation and unit scale, so the
                // combined vertices are placed in Transform's local space.
                var go = new GameObject(MaterialReference.Name)
                {
                    transform =
                    {
                        parent = Transform,
                        localPosition = Vector3.zero,
                        localRotation = Quaternion.identity,
                        localScale = new Vector3(1f, 1f, 1f)
                    }
                };

                _filter = go.EnsureComponent<MeshFilter>();
                _renderer = go.EnsureComponent<MeshRenderer>();
               
                // The filter holds the SafeMeshChunk's mesh, which Combine later fills and queues
                // for update.
                _filter.mesh = Mesh.GetMesh();

                // FnGetMaterial is static and must be assigned before this runs; the finder may
                // then swap in an instanced material through ref.
                var material = FnGetMaterial.Invoke(MaterialReference);
                _materialFinder.GetInstancedMaterialIfNeeded(MaterialReference, ref material);
                _renderer.sharedMaterial = material;
            }
        }
    }
}
