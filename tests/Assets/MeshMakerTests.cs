using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Id;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Returns.Colors;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using SeltaVel.Core.Unity.MeshMaking;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Assets
{
    /// <summary>
    /// Job 2: MeshMaker batching pieces per material into combined chunks.
    /// </summary>
    public class MeshMakerTests : AssetsWorld
    {
        /// <summary>The game's piece, for this test only.</summary>
        private class Piece : IRenderableInMeshMaker
        {
            public Vector3 GameWorldPosition { get; set; }
            public Quaternion GameWorldRotation { get; set; } = Quaternion.identity;
            public Vector3i LocalPosition { get; set; }
            public Quaternion LocalRotation { get; set; } = Quaternion.identity;
            public bool IsNotDeleted { get; set; } = true;
            public int Entered;
            public int Left;

            public void InMeshMaker() => Entered++;

            public void NoLongerInMeshMaker() => Left++;
        }

        /// <summary>The game's material finder, for this test only: it always hands out an instanced copy.</summary>
        private class InstancingFinder : IMaterialFinder
        {
            public readonly List<ComponentId> Asked = new List<ComponentId>();

            public void GetInstancedMaterialIfNeeded(ComponentId materialReference, ref Material material)
            {
                Asked.Add(materialReference);
                material = new Material(material) { name = material.name + " instanced", enableInstancing = true };
            }
        }

        /// <summary>One triangle (0,0,0), (0,1,0), (1,0,0) facing -z with tangent +x.</summary>
        private static ISafeMesh Triangle()
        {
            var mesh = new SafeMeshObjFile("triangle");
            mesh.vertices.AddRange(new[] { Vector3.zero, Vector3.up, Vector3.right });
            mesh.normals.AddRange(new[] { Vector3.back, Vector3.back, Vector3.back });
            mesh.tangents.AddRange(new[] { new Vector4(1, 0, 0, -1), new Vector4(1, 0, 0, -1), new Vector4(1, 0, 0, -1) });
            mesh.uv.AddRange(new[] { Vector2.zero, Vector2.up, Vector2.right });
            mesh.triangles.AddRange(new[] { 0, 1, 2 });
            return mesh;
        }

        private static MeshInfo Info(ComponentId material, IMaterialFinder finder, Piece piece, Color colour)
        {
            return new MeshInfo(material, finder) { Mesh = Triangle(), ObjToRender = piece, Color = new ColorReturnConstant(colour) };
        }

        private static void UpdateOnWorkerThenMainThread(MeshMaker maker)
        {
            RunOnWorkerThread(maker.UpdateIfNeeded);
            GameEvents.Callbacks.RunMainThreadCallbacks();
        }

        /// <summary>
        /// The origin sits at (10,0,0) turned 90 degrees about y, which takes +z to +x and +x to -z.
        /// Piece A at world (10,0,5) with the origin's rotation lies at local (-5,0,0) unturned.
        /// Piece B at the origin, turned a further 90 degrees, moves (0,1,0) to (0,1,0), (1,0,0) to
        /// (0,0,-1), its normal (0,0,-1) to (-1,0,0) and its tangent to (0,0,-1) with w kept.
        /// </summary>
        [Fact]
        public void PiecesAreCombinedPerMaterialRecolouredAndRemoved()
        {
            var finder = new InstancingFinder();
            var hull = new ComponentId(Guid.NewGuid(), "hull");
            var glass = new ComponentId(Guid.NewGuid(), "glass");
            MeshMakerMaterial.FnGetMaterial = id => new Material(Shader.Find("Test/" + id.Name)) { name = id.Name };

            Quaternion originRotation = Quaternion.Euler(0, 90, 0);
            var origin = new GameObject("origin").transform;
            origin.position = new Vector3(10, 0, 0);
            origin.rotation = originRotation;
            var maker = new MeshMaker(new GameObject("meshes").transform, origin, true);

            var a = new Piece { GameWorldPosition = new Vector3(10, 0, 5), GameWorldRotation = originRotation };
            var b = new Piece { GameWorldPosition = new Vector3(10, 0, 0), GameWorldRotation = originRotation * Quaternion.Euler(0, 90, 0) };
            var c = new Piece { GameWorldPosition = new Vector3(10, 0, 0), GameWorldRotation = originRotation };
            MeshInfo infoA = Info(hull, finder, a, Color.red);
            maker.Add(infoA);
            maker.Add(Info(hull, finder, b, Color.green));
            maker.Add(Info(glass, finder, c, Color.white));
            GameEvents.Callbacks.RunMainThreadCallbacks();
            UpdateOnWorkerThenMainThread(maker);

            Assert.Equal(3, maker.MeshCount);
            Assert.Equal(1, a.Entered);
            Assert.Equal(2, maker.MaterialSlots.Count);
            Assert.Equal(new[] { hull, glass }, finder.Asked);
            var hullObject = maker.MeshTransform.Find("hull");
            Assert.Equal("hull instanced", hullObject.GetComponent<MeshRenderer>().sharedMaterial.name);
            Assert.True(hullObject.GetComponent<MeshRenderer>().enabled);

            Mesh hullMesh = hullObject.GetComponent<MeshFilter>().sharedMesh;
            Assert.Equal(6, hullMesh.vertexCount);
            Near(new Vector3(-5, 0, 0), hullMesh.vertices[0]);
            Near(new Vector3(-5, 1, 0), hullMesh.vertices[1]);
            Near(new Vector3(-4, 0, 0), hullMesh.vertices[2]);
            Near(new Vector3(0, 0, -1), hullMesh.vertices[5]);
            Near(new Vector3(-1, 0, 0), hullMesh.normals[3]);
            Near(new Vector4(0, 0, -1, -1), hullMesh.tangents[4]);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, hullMesh.triangles);
            Assert.Equal(new Color32(255, 0, 0, 255), hullMesh.colors32[0]);
            Assert.Equal(new Color32(0, 255, 0, 255), hullMesh.colors32[3]);
            Assert.Equal(3, maker.MaterialSlots[glass].Mesh.GetMesh().vertexCount);

            // A colour change is picked up by the next check and rebuild.
            infoA.Color = new ColorReturnConstant(new Color(0, 0, 1, 1));
            maker.CheckForColorChanges();
            Assert.True(maker.NeedsUpdate);
            UpdateOnWorkerThenMainThread(maker);
            Assert.Equal(new Color32(0, 0, 255, 255), hullMesh.colors32[0]);

            // Adding a piece that is already in refreshes its colour without a second entry.
            maker.Add(Info(hull, finder, a, Color.cyan));
            Assert.Equal(3, maker.MeshCount);
            UpdateOnWorkerThenMainThread(maker);
            Assert.Equal(new Color32(0, 255, 255, 255), hullMesh.colors32[0]);

            // A deleted piece goes without being told; the rebuilt hull mesh holds only A.
            b.IsNotDeleted = false;
            maker.RemoveOld();
            Assert.Equal(2, maker.MeshCount);
            Assert.Equal(0, b.Left);
            UpdateOnWorkerThenMainThread(maker);
            Assert.Equal(3, hullMesh.vertexCount);
            Near(new Vector3(-5, 0, 0), hullMesh.vertices[0]);

            // A new material's slot is readied after the rebuild that skipped it, and is then built.
            var deck = new ComponentId(Guid.NewGuid(), "deck");
            RunOnWorkerThread(() => maker.Add(Info(deck, finder, new Piece { GameWorldPosition = origin.position, GameWorldRotation = originRotation }, Color.white)));
            UpdateOnWorkerThenMainThread(maker);
            UpdateOnWorkerThenMainThread(maker);
            Assert.Equal(3, maker.MaterialSlots[deck].Mesh.GetMesh().vertexCount);
        }

        [Fact]
        public void TimedOutPiecesLeaveAndAnEmptyMakerHidesItsRenderers()
        {
            var finder = new InstancingFinder();
            var hull = new ComponentId(Guid.NewGuid(), "hull");
            MeshMakerMaterial.FnGetMaterial = id => new Material(Shader.Find("Test/" + id.Name));
            var maker = new MeshMaker(new GameObject("meshes").transform, new GameObject("origin").transform, false);
            var piece = new Piece();
            MeshInfo info = Info(hull, finder, piece, Color.white);

            // A delay of 5 at time 100 gives a deadline of 105, and the piece still counts at 105.
            Timer.TimeCache = 100;
            info.TimeOutDelay = 5;
            maker.Add(info);
            GameEvents.Callbacks.RunMainThreadCallbacks();
            UpdateOnWorkerThenMainThread(maker);
            var renderer = maker.MeshTransform.Find("hull").GetComponent<MeshRenderer>();
            Assert.True(renderer.enabled);

            Timer.TimeCache = 105;
            maker.RemoveOld();
            Assert.Equal(1, maker.MeshCount);

            Timer.TimeCache = 105.5f;
            maker.RemoveOld();
            Assert.Equal(0, maker.MeshCount);
            Assert.Equal(1, piece.Left);

            UpdateOnWorkerThenMainThread(maker);
            Assert.False(renderer.enabled);
        }

        /// <summary>
        /// Instance 1 has scale (2,1,1) and moves by (0,0,3): vertex (1,0,0) goes to (2,0,3), and
        /// normal (1,1,0)/sqrt2 goes by the inverse scale to (0.5,1,0), normalised (0.4472, 0.8944, 0).
        /// The null instance is skipped, so instance 2's indices start after instance 1's 3 vertices.
        /// </summary>
        [Fact]
        public void CombineTransformsEachInstanceAndOffsetsItsIndices()
        {
            var master = new SafeMeshChunk();
            ISafeMesh first = Triangle();
            first.normals[1] = new Vector3(1, 1, 0).normalized;
            var instances = new List<CombinerInstance>
            {
                new CombinerInstance(first, Matrix4x4.TRS(new Vector3(0, 0, 3), Quaternion.identity, new Vector3(2, 1, 1))),
                new CombinerInstance(null, Matrix4x4.identity, Color.red),
                new CombinerInstance(Triangle(), Matrix4x4.identity, Color.red)
            };

            MeshCombiner.Combine(master, instances);
            GameEvents.Callbacks.RunMainThreadCallbacks();

            Assert.Equal(new List<int> { 0, 1, 2, 3, 4, 5 }, master.triangles);
            Near(new Vector3(0, 1, 3), master.vertices[1]);
            Near(new Vector3(2, 0, 3), master.vertices[2]);
            Near(new Vector3(0.4472136f, 0.8944272f, 0), master.normals[1]);
            Near(Vector3.back, master.normals[0]);
            Near(new Vector4(1, 0, 0, -1), master.tangents[2]);
            Near(new Vector3(1, 0, 0), master.vertices[5]);
            // Instance 1 has no colour, so its entries keep what Allocate left: default (0,0,0,0).
            Assert.Equal(new Color32(0, 0, 0, 0), master.colors[0]);
            Assert.Equal(new Color32(255, 0, 0, 255), master.colors[3]);
            Assert.Equal(6, master.GetMesh().vertexCount);
        }

        /// <summary>
        /// Pieces of 59,000, 2,000 and 100 vertices against the 60,000 limit: the 2,000 is skipped
        /// and the 100 still fits. A mask of two layers names two. A UI copy under a parent at
        /// (100,50,0) sits at the parent.
        /// </summary>
        [Fact]
        public void MeshesStayUnderTheVertexLimitMasksNameTheirLayersAndUiCopiesSitAtTheParent()
        {
            var hull = new ComponentId(Guid.NewGuid(), "hull");
            MeshMakerMaterial.FnGetMaterial = id => new Material(Shader.Find("Test/hull"));
            var slot = new MeshMakerMaterial(new GameObject("meshes").transform, hull, new InstancingFinder());
            slot.InitiateInMainThread();
            slot.MakeMesh(new[] { 59000, 2000, 100 }.Select(n =>
            {
                var mesh = new SafeMeshObjFile("piece");
                mesh.vertices.AddRange(new Vector3[n]);
                mesh.normals.AddRange(new Vector3[n]);
                mesh.tangents.AddRange(new Vector4[n]);
                mesh.uv.AddRange(new Vector2[n]);
                return new MeshInfo(hull, null) { Mesh = mesh };
            }).ToList());
            GameEvents.Callbacks.RunMainThreadCallbacks();
            Assert.Equal(59100, slot.Mesh.GetMesh().vertexCount);

            Assert.Equal(2, ((LayerMask)((1 << 4) | (1 << 20))).GetLayerNames().Length);

            Resources.AddAsset("Prefabs/panel", new GameObject("panel"));
            var parent = new GameObject("canvas").transform;
            parent.position = new Vector3(100, 50, 0);
            MeshFilter copy = new ComponentLoader<MeshFilter>("Prefabs/panel").InstantiateACopyUi(parent);
            Near(new Vector3(100, 50, 0), copy.transform.position);
        }
    }
}
