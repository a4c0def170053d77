/*
 * Tests for the holders that let mesh data be filled on a worker thread and reach a Unity Mesh on
 * the main thread. A SafeMeshChunk is filled through Allocate and its lists. Its UpdateCallback is
 * then either queued with Enqueue and run by GameEvents.Callbacks.RunMainThreadCallbacks, or run
 * at once with Do. The tests check that nothing reaches the mesh before that callback runs, and
 * that a holder with no live mesh drops the update. Other tests cover colour pushes, emptying,
 * tangent solving, the wrapping holder, the OBJ holder's lazy build and the shared empty mesh.
 */
using System.Collections.Generic;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Timing;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Assets
{
    /// <summary>
    /// Job 1: the thread-safe mesh holders.
    /// </summary>
    public class SafeMeshTests : AssetsWorld
    {
        /// <summary>
        /// Writes one 3-vertex, 3-index triangle with the same colour on every vertex. Allocate(3,
        /// 3) must come first, because the loop writes by index into the lists it sizes. Later
        /// checks rely on these fixed positions, for example the bounds centre (2,1,0).
        /// </summary>
        private static void FillTriangle(SafeMeshChunk chunk, Color32 colour)
        {
            chunk.Allocate(3, 3);
            chunk.vertices[0] = new Vector3(0, 0, 0);
            chunk.vertices[1] = new Vector3(0, 2, 0);
            chunk.vertices[2] = new Vector3(4, 0, 0);
            for (int i = 0; i < 3; i++)
            {
                chunk.normals[i] = new Vector3(0, 0, -1);
                chunk.tangents[i] = new Vector4(1, 0, 0, -1);
                chunk.uv[i] = new Vector2(i, 0);
                chunk.colors[i] = colour;
                chunk.triangles[i] = i;
            }
        }

        [Fact]
        public void ChunkFilledOffTheMainThreadReachesItsMeshWhenTheMainThreadRunsTheCallback()
        {
            var chunk = new SafeMeshChunk();

            // Both the fill and Enqueue happen off the main thread. Enqueue only queues the
            // update, so right after it there is no mesh yet and GetMesh gives an empty one.
            RunOnWorkerThread(() =>
            {
                FillTriangle(chunk, new Color32(255, 0, 0, 255));
                chunk.UpdateCallback.Enqueue();
            });

            Assert.False(chunk.HasMesh);
            Assert.Equal(0, chunk.GetMesh().vertexCount);

            // Running the queued callbacks on the main thread copies the lists into the Unity mesh
            // and sets HasMesh.
            GameEvents.Callbacks.RunMainThreadCallbacks();

            Mesh mesh = chunk.GetMesh();
            Assert.True(chunk.HasMesh);
            Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(0, 2, 0), new Vector3(4, 0, 0) }, mesh.vertices);
            Assert.Equal(new[] { 0, 1, 2 }, mesh.triangles);
            Assert.Equal(new Color32(255, 0, 0, 255), mesh.colors32[2]);
            Assert.Equal(new Vector4(1, 0, 0, -1), mesh.tangents[1]);
            // Bounds of (0,0,0), (0,2,0), (4,0,0): centre (2,1,0), size (4,2,0).
            Near(new Vector3(2, 1, 0), mesh.bounds.center);
            Near(new Vector3(4, 2, 0), mesh.bounds.size);
        }

        [Fact]
        public void ChunkWithoutALiveMeshDropsItsUpdate()
        {
            // Made off the main thread: Unity refuses the mesh, so there is none to fill.
            SafeMeshChunk offThread = null;
            // The holder is constructed on a worker thread, so calling Do from the main thread
            // must leave IsValid and HasMesh false rather than fail.
            RunOnWorkerThread(() => offThread = new SafeMeshChunk());
            FillTriangle(offThread, Color.white);
            offThread.UpdateCallback.Do();
            Assert.False(offThread.IsValid);
            Assert.False(offThread.HasMesh);

            // Destroyed after a first update: the next update must not write to it.
            var destroyed = new SafeMeshChunk();
            FillTriangle(destroyed, Color.white);
            destroyed.UpdateCallback.Do();
            Assert.True(destroyed.HasMesh);
            // Unity destroys objects at the end of a frame, so the frame below is what makes the
            // mesh dead before the second Do runs.
            destroyed.Destroy();
            FrameDriver.Frame();
            destroyed.UpdateCallback.Do();
            Assert.False(destroyed.IsValid);
            Assert.False(destroyed.HasMesh);
        }

        [Fact]
        public void MeshColoredPushesColoursOnlyWhenThereIsOnePerVertex()
        {
            var chunk = new SafeMeshChunk();
            FillTriangle(chunk, new Color32(255, 0, 0, 255));
            // Do runs the update at once on the test thread, leaving red colours in the mesh to be
            // overwritten.
            chunk.UpdateCallback.Do();

            for (int i = 0; i < 3; i++)
                chunk.colors[i] = new Color32(0, 0, 255, 255);
            // MeshColored pushes only the colours list to the live mesh, so the blue reaches
            // colors32 without a full update.
            chunk.MeshColored();
            Assert.Equal(new Color32(0, 0, 255, 255), chunk.GetMesh().colors32[0]);

            // With 2 colours for 3 vertices, MeshColored refuses and logs the expected message.
            // The green in colors[0] therefore never reaches the mesh, which stays blue.
            chunk.colors.RemoveAt(2);
            chunk.colors[0] = new Color32(0, 255, 0, 255);
            Expect("MeshColored cannot run as mesh vertex count is 3 and color list count is 2");
            chunk.MeshColored();
            Assert.Equal(new Color32(0, 0, 255, 255), chunk.GetMesh().colors32[0]);
        }

        [Fact]
        public void EmptyTheMeshClearsTheMeshOnTheMainThread()
        {
            var chunk = new SafeMeshChunk();
            FillTriangle(chunk, Color.white);
            chunk.UpdateCallback.Do();

            // Called off the main thread, EmptyTheMesh clears HasMesh at once, but the Unity mesh
            // itself is only cleared when the main-thread callbacks run.
            RunOnWorkerThread(chunk.EmptyTheMesh);
            Assert.False(chunk.HasMesh);
            GameEvents.Callbacks.RunMainThreadCallbacks();

            Assert.Equal(0, chunk.GetMesh().vertexCount);
            Assert.Empty(chunk.GetMesh().triangles);
        }

        /// <summary>
        /// Unit quad in the z = 0 plane with uv equal to (x, y). For triangle (0, 2, 1) the UV edges
        /// are (0,1) and (1,0), so r = 1 / (0*0 - 1*1) = -1, giving sDir = (1,0,0) and tDir =
        /// (0,1,0): the tangent runs along +x. With normal (0,0,-1), normal x tangent = (0,-1,0)
        /// points against tDir, so w = -1; with normal (0,0,1) it is (0,1,0) and w = +1.
        /// </summary>
        [Fact]
        public void ProceduralApplyBuildsTheMeshWithSolvedTangents()
        {
            var vertices = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) };
            var uvs = new List<Vector2> { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
            var triangles = new List<int> { 0, 2, 1, 2, 3, 1 };
            var awayFromViewer = new List<Vector3> { Vector3.forward, Vector3.forward, Vector3.forward, Vector3.forward };

            var given = new SafeMeshProcedural();
            // The forward normals given here are kept as they are.
            given.Apply(vertices, awayFromViewer, triangles, uvs);
            Assert.True(given.HasMesh);
            // TriCount is the index count: 6 indices for the quad's 2 triangles.
            Assert.Equal(6, given.TriCount);
            foreach (Vector4 t in given.GetMesh().tangents)
                Near(new Vector4(1, 0, 0, 1), t);

            // Recalculated normals replace the given ones before the tangents are solved: the
            // triangle winding (0,2,1) faces -z, so w flips to -1.
            var recalculated = new SafeMeshProcedural();
            // The trailing true asks Apply to recalculate normals from the winding before it
            // solves the tangents.
            recalculated.Apply(vertices, awayFromViewer, triangles, uvs, true);
            foreach (Vector3 n in recalculated.GetMesh().normals)
                Near(Vector3.back, n);
            Assert.Equal(4, recalculated.GetMesh().tangents.Length);
            foreach (Vector4 t in recalculated.GetMesh().tangents)
                Near(new Vector4(1, 0, 0, -1), t);
            // The holder's own normals list is replaced too, not only the Unity mesh's.
            Near(Vector3.back, recalculated.normals[3]);

            // Made off the main thread, the mesh is created when Apply runs on the main thread.
            SafeMeshProcedural offThread = null;
            // Unlike SafeMeshChunk, a procedural holder made on a worker thread still ends up with
            // a mesh: Apply, run on the main thread, creates it with 4 vertices.
            RunOnWorkerThread(() => offThread = new SafeMeshProcedural());
            offThread.Apply(vertices, awayFromViewer, triangles, uvs);
            Assert.Equal(4, offThread.GetMesh().vertexCount);
        }

        [Fact]
        public void ImmutableMirrorsTheMeshItWraps()
        {
            var mesh = new Mesh();
            mesh.SetVertices(new List<Vector3> { Vector3.zero, Vector3.up, Vector3.right, Vector3.one });
            mesh.SetTriangles(new List<int> { 0, 1, 2, 2, 1, 3 }, 0);
            mesh.SetNormals(new List<Vector3> { Vector3.back, Vector3.back, Vector3.back, Vector3.back });
            mesh.SetUVs(0, new List<Vector2> { Vector2.zero, Vector2.up, Vector2.right, Vector2.one });
            mesh.SetColors(new List<Color32> { Color.red, Color.green, new Color(0, 0, 1, 1), Color.white });

            // SafeMeshImmutable wraps this very mesh and reads its lists back. Colours come back
            // as Color32, so (0,0,1,1) reads as (0,0,255,255).
            var safe = new SafeMeshImmutable(mesh);

            Assert.Same(mesh, safe.GetMesh());
            Assert.Equal(4, safe.VertCount);
            Assert.Equal(6, safe.TriCount);
            Assert.Equal(mesh.vertices, safe.vertices);
            Assert.Equal(mesh.triangles, safe.triangles);
            Assert.Equal(mesh.uv, safe.uv);
            Assert.Equal(new Color32(0, 0, 255, 255), safe.colors[2]);
        }

        [Fact]
        public void ObjFileBuildsItsMeshOnceAndAgainAfterTheMeshIsDestroyed()
        {
            // RecalculateTheNormals makes the build replace the given up normals with ones derived
            // from the winding.
            var obj = new SafeMeshObjFile("hull") { RecalculateTheNormals = true };
            obj.vertices.AddRange(new[] { Vector3.zero, Vector3.up, Vector3.right });
            obj.uv.AddRange(new[] { Vector2.zero, Vector2.up, Vector2.right });
            obj.normals.AddRange(new[] { Vector3.up, Vector3.up, Vector3.up });
            obj.triangles.AddRange(new[] { 2, 1, 0 });
            // SetTriangles replaces the reversed winding (2,1,0), and the built mesh carries only
            // the replacement.
            obj.SetTriangles(new[] { 0, 1, 2 }, 3);

            // The first GetMesh builds the mesh and names it after the holder. Later calls return
            // the same object.
            Mesh first = obj.GetMesh();
            Assert.Equal("hull", first.name);
            Assert.Equal(new[] { 0, 1, 2 }, first.triangles);
            // Winding (0, up, right): (up - 0) x (right - 0) = (0,1,0) x (1,0,0) = (0,0,-1).
            Near(Vector3.back, obj.normals[0]);
            Assert.Same(first, obj.GetMesh());

            // After Destroy and a frame the holder is invalid. GetMesh then builds a fresh mesh
            // from the lists it kept, so the new mesh still has 3 vertices.
            obj.Destroy();
            FrameDriver.Frame();
            Assert.False(obj.IsValid);
            Mesh second = obj.GetMesh();
            Assert.NotSame(first, second);
            Assert.Equal(3, second.vertexCount);
        }

        [Fact]
        public void EmptyHoldersShareOneEmptyMesh()
        {
            // Separate empty holders return one shared mesh object, so anything written to it
            // would show for every empty holder.
            var a = new SafeMeshEmpty();
            var b = new SafeMeshEmpty();

            Assert.False(a.HasMesh);
            Assert.Same(a.GetMesh(), b.GetMesh());
            Assert.Equal(0, a.GetMesh().vertexCount);
            Assert.Equal(0, a.VertCount);
        }
    }
}
