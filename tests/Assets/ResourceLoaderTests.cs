/*
 * Tests the resource-loading layer against PNG and WAV files written into the test folder and
 * objects registered with Resources.AddAsset. Loaders, texture and sound importers and
 * MaterialCreator are built over that data, and FrameDriver.Frame advances frames so that
 * asynchronous loads, deferred destroys and timed polling can finish before the asserts. The tests
 * check that repeated Gets return the same instance and that a missing texture loads as a 1-pixel
 * blank. They also check prefab copies placed under parent transforms, singletons that come back
 * after being destroyed, and failed loads that are retried on the next call.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.ResourceAccess.Async.Materials;
using SeltaVel.Core.ResourceAccess.Async.Sounds;
using SeltaVel.Core.ResourceAccess.Async.Textures;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Assets
{
    /// <summary>
    /// Job 6: resource loaders, texture and sound importers, and MaterialCreator.
    /// </summary>
    public class ResourceLoaderTests : AssetsWorld
    {
        /// <summary>
        /// Both colours are fully opaque, so the exact Color32 comparisons against GetPixels32
        /// hold.
        /// </summary>
        private static readonly Color32 Red = new Color32(255, 0, 0, 255);
        private static readonly Color32 Blue = new Color32(0, 0, 255, 255);

        [Fact]
        public void LoadersReadResourcesOnceAndKeepWhatTheyFirstLoaded()
        {
            // The file is written with its .png extension, but the loader below is given the path
            // without one.
            File.WriteAllBytes(PathIn("Tex/red.png"), Png(3, 2, Red));
            File.WriteAllBytes(PathIn("Sfx/beep.wav"), Wav(100, new short[] { 1, 2, 3 }));

            var texture = new TexLoader("Tex/red");
            Texture2D red = texture.Get();
            Assert.Equal(3, red.width);
            Assert.Equal(2, red.height);
            // A 3x2 texture has 6 pixels, so index 5 is the last one; every pixel should be red.
            Assert.Equal(Red, red.GetPixels32()[5]);
            // A second Get on the same loader must hand back the cached object rather than reload.
            Assert.Same(red, texture.Get());
            // Three shorts written give a clip of 3 samples.
            Assert.Equal(3, new AudioClipLoader("Sfx/beep").Get().samples);

            // Missing art loads as a blank placeholder, which the loaders keep after the file appears.
            var later = new LoaderSimple<Texture2D>("Tex/later");
            var laterTex = new TexLoader("Tex/later");
            // The path has no file yet, so this Get returns the blank texture.
            Texture2D blank = later.Get();
            // A TexLoader for the same path returns the very object the LoaderSimple made, not a
            // second blank.
            Assert.Same(blank, laterTex.Get());
            File.WriteAllBytes(PathIn("Tex/later.png"), Png(1, 1, Blue));
            // Even after the file appears, both existing loaders keep returning the blank they
            // first got.
            Assert.Same(blank, later.Get());
            Assert.Same(blank, laterTex.Get());
            // Only a loader created after the file exists reads the real blue pixel.
            Assert.Equal(Blue, new LoaderSimple<Texture2D>("Tex/later").Get().GetPixels32()[0]);
        }

        [Fact]
        public void LoaderSimpleAsyncPathReportsTheAssetAfterTheLoadHasRun()
        {
            File.WriteAllBytes(PathIn("Tex/red.png"), Png(1, 1, Red));
            var loader = new LoaderSimple<Texture2D>("Tex/red");

            // The first call only starts the load, so it reports false and leaves the out value
            // null.
            Assert.False(loader.GetIfASyncLoaded(out Texture2D none));
            Assert.Null(none);
            // Asking again within the same frame still gives false; the load needs a frame to run.
            Assert.False(loader.GetIfASyncLoaded(out _));
            FrameDriver.Frame();

            // After one frame the asset is ready, and Get returns that same object.
            Assert.True(loader.GetIfASyncLoaded(out Texture2D loaded));
            Assert.Equal(Red, loaded.GetPixels32()[0]);
            Assert.Same(loaded, loader.Get());

            var missing = new LoaderSimple<Texture2D>("Tex/none");
            missing.GetIfASyncLoaded(out _);
            FrameDriver.Frame();
            Assert.True(missing.GetIfASyncLoaded(out Texture2D blank));
            // A missing texture still completes the async path, yielding the 1-pixel blank.
            Assert.Equal(1, blank.width);
        }

        /// <summary>
        /// Counts OnLoaded calls, so the test can prove a ScriptableObject loader runs the hook
        /// only once across repeated Gets.
        /// </summary>
        private class Settings : ScriptableObject, IScriptableObject
        {
            public int Loads;

            public void OnLoaded() => Loads++;
        }

        /// <summary>
        /// An empty component type. The prefab never carries it, so the component loader and
        /// singleton maker must add it to each copy.
        /// </summary>
        private class Marker : MonoBehaviour
        {
        }

        /// <summary>
        /// The parent sits at (10,0,0) turned 90 degrees about y, which takes local (0,0,2) to
        /// world (12,0,0); a local turn of 90 degrees more gives 180 degrees in the world.
        /// </summary>
        [Fact]
        public void PrefabLoadersPlaceCopiesAndKeepOneSingleton()
        {
            var prefab = new GameObject("ship");
            Resources.AddAsset("Prefabs/ship", prefab);
            var parent = new GameObject("parent").transform;
            parent.position = new Vector3(10, 0, 0);
            parent.rotation = Quaternion.Euler(0, 90, 0);

            var objects = new GameObjectLoader("Prefabs/ship");
            GameObject underParent = objects.InstantiateACopy(parent, new Vector3(0, 0, 2), Quaternion.identity);
            Assert.Same(parent, underParent.transform.parent);
            Near(new Vector3(12, 0, 0), underParent.transform.position);
            // This overload takes the parent's position and rotation as plain values and gives the
            // same world point, (12,0,0), but leaves the copy unparented.
            GameObject placed = objects.InstantiateACopy(new Vector3(10, 0, 0), Quaternion.Euler(0, 90, 0), new Vector3(0, 0, 2), Quaternion.identity);
            Assert.Null(placed.transform.parent);
            Near(new Vector3(12, 0, 0), placed.transform.position);
            // Making copies leaves Get returning the original prefab.
            Assert.Same(prefab, objects.Get());

            Marker component = new ComponentLoader<Marker>("Prefabs/ship").InstantiateACopy(parent, new Vector3(0, 0, 2), Quaternion.Euler(0, 90, 0));
            Assert.Same(parent, component.transform.parent);
            Near(new Vector3(12, 0, 0), component.transform.position);
            Assert.True(Quaternion.Angle(Quaternion.Euler(0, 180, 0), component.transform.rotation) < 1e-3f);
            // The Marker was added to the copy, not to the prefab itself.
            Assert.Null(prefab.GetComponent<Marker>());

            var singleton = new SingletonMaker<Marker>("Prefabs/ship");
            Marker one = singleton.GetSingleton();
            Assert.Same(one, singleton.GetSingleton());
            // Unity destroys objects at the end of the frame, so a frame is driven before asking
            // for the singleton again.
            Object.Destroy(one.gameObject);
            FrameDriver.Frame();
            Marker again = singleton.GetSingleton();
            Assert.NotSame(one, again);
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // new singleton is alive.
            Assert.False(again == null);

            // The predefined loader reads this exact path; registering a bare GameObject there is
            // enough for it to return a FieldOfFireMarker.
            Resources.AddAsset("R_Core/field of fire markers", new GameObject());
            Assert.IsType<SeltaVel.Core.Unity.FieldOfFireMarker>(R_Core.FieldOfFireMarker.GetSingleton());
        }

        [Fact]
        public void AssetLoadersHandOutMaterialsMeshesAndScriptableObjects()
        {
            var hull = new Material(Shader.Find("Standard")) { color = Color.red };
            Resources.AddAsset("Materials/hull", hull);
            // By default the loader hands out a copy of the material, made once and then cached.
            var copying = new MaterialLoader("Materials/hull");
            Material copy = copying.Get();
            Assert.NotSame(hull, copy);
            Assert.Equal(Color.red, copy.color);
            Assert.Same(copy, copying.Get());
            // Passing false returns the registered material itself.
            Assert.Same(hull, new MaterialLoader("Materials/hull", false).Get());

            var mesh = new Mesh();
            mesh.SetVertices(new List<Vector3> { Vector3.zero, Vector3.up, Vector3.right });
            mesh.SetTriangles(new List<int> { 0, 1, 2 }, 0);
            var meshPrefab = new GameObject("block");
            Resources.AddAsset("Meshes/block", meshPrefab);
            meshPrefab.AddComponent<MeshFilter>().sharedMesh = mesh;
            var meshes = new MeshLoader("Meshes/block");
            var safe = meshes.Get();
            // The loader wraps the prefab's shared mesh without copying it, and reports its 3
            // vertices.
            Assert.Same(mesh, safe.GetMesh());
            Assert.Equal(3, safe.VertCount);
            Assert.Same(safe, meshes.Get());
            // The copy made to read the mesh is gone at once.
            Assert.Null(GameObject.Find("block(Clone)"));

            var settings = ScriptableObject.CreateInstance<Settings>();
            Resources.AddAsset("Settings/main", settings);
            var scriptables = new ScriptableObjectLoader<Settings>("Settings/main");
            Assert.Same(settings, scriptables.Get());
            Assert.Same(settings, scriptables.Get());
            // Two Gets, but the OnLoaded hook ran once, so the object is loaded a single time and
            // then kept.
            Assert.Equal(1, settings.Loads);
        }

        [Fact]
        public void LoadersOfMissingPrefabsAndScriptableObjectsFail()
        {
            Assert.Null(new GameObjectLoader("Prefabs/none").Get());
            // Assert.Throws matches the exact type, so the component loader throws plain
            // System.Exception for a missing prefab.
            Assert.Throws<System.Exception>(() => new ComponentLoader<Camera>("Prefabs/none").InstantiateACopy());

            var scriptables = new ScriptableObjectLoader<Settings>("Settings/later");
            // Again an exact type: a missing ScriptableObject surfaces as a NullReferenceException
            // from Get.
            Assert.Throws<System.NullReferenceException>(() => scriptables.Get());
            // A failed Get is not remembered, so the next one loads the asset now in place.
            var settings = ScriptableObject.CreateInstance<Settings>();
            Resources.AddAsset("Settings/later", settings);
            Assert.Same(settings, scriptables.Get());
        }

        [Fact]
        public void MeshLoaderGivesAFreshEmptyMeshWhileUnitTesting()
        {
            // With this flag set, each Get on a missing mesh builds a new empty wrapper instead of
            // caching one.
            Get.IsUnitTesting = true;
            var loader = new MeshLoader("R_Vehicles/none");

            var first = loader.Get();
            var second = loader.Get();

            Assert.False(first.HasMesh);
            Assert.Equal(0, first.VertCount);
            Assert.NotSame(first, second);
        }

        [Fact]
        public void TextureImportersReadFilesAndResourcesWhenTheirRulesSay()
        {
            string file = PathIn("mods/paint.png");
            File.WriteAllBytes(file, Png(2, 2, Red));

            // TexImportExternal reads the file when constructed, while the delayed importer reads
            // it at GetTexture. So after the rewrite they see 2x2 and 3x3.
            var now = new TexImportExternal(file);
            var delayed = new TexImportExternalDelayed(file);
            File.WriteAllBytes(file, Png(3, 3, Blue));
            Assert.True(now.Ready);
            Assert.Equal(2, now.GetTexture().width);
            Assert.Equal(3, delayed.GetTexture().width);
            // The delayed importer gives its texture DXT5 compression.
            Assert.Equal(TextureFormat.DXT5, delayed.GetTexture().format);
            // Because the eager importer reads in its constructor, a missing file throws at
            // construction.
            Assert.Throws<FileNotFoundException>(() => new TexImportExternal(PathIn("mods/none.png")));

            File.WriteAllBytes(PathIn("Tex/red.png"), Png(4, 4, Red));
            // Unlike the loaders, the resource importers are given the path with its extension.
            Assert.Equal(4, new TexImportResourcesDelayed("Tex/red.png").GetTexture().width);
            var async = new TexImportResourcesAsync("Tex/red.png", true);
            var asyncMissing = new TexImportResourcesAsync("Tex/none.png", false);
            // The async importer is not ready until a frame has run.
            Assert.False(async.Ready);
            FrameDriver.Frame();
            Assert.True(async.Ready);
            Assert.Equal(4, async.GetTexture().width);
            Texture2D shared = new TexImportResourcesDelayed("Tex/red.png").GetTexture();
            async.Destroy();
            FrameDriver.Frame();
            // Destroying the async importer leaves intact the texture held by a separate delayed
            // importer for the same resource.
            Assert.True(shared != null);
            // A missing resource ends ready with the shared 1x1 stand-in.
            Assert.True(asyncMissing.Ready);
            Assert.Equal(1, asyncMissing.GetTexture().width);
        }

        [Fact]
        public void SoundImportLoadsATaggedFileThroughACopyWithoutTheHash()
        {
            string tagged = PathIn("mods/horn #ship.wav");
            string existing = PathIn("mods/siren #alarm.wav");
            File.WriteAllBytes(tagged, Wav(100, new short[] { 100, 200, 300, 400 }));
            File.WriteAllBytes(existing, Wav(100, new short[] { 100 }));
            File.WriteAllBytes(PathIn("mods/siren alarm.wav"), Wav(100, new short[] { 100, 200 }));

            var import = new SoundImportExternalDelayed(tagged, AudioType.WAV);
            Assert.True(import.Ready);
            AudioClip clip = import.GetClip();
            Assert.Equal(4, clip.samples);
            // The helper writes 16-bit samples, and the reader divides by 32768, so 200 reads back
            // as 200/32768.
            Assert.Equal(200 / 32768f, Samples(clip)[1]);
            Assert.Same(clip, import.GetClip());

            // A '#'-free file that was there before is read instead, and kept; the copy made for
            // the first file is removed again.
            Assert.Equal(2, new SoundImportExternalDelayed(existing, AudioType.WAV).GetClip().samples);
            // Only the three written files remain: no hash-free copy of the horn file is left
            // behind, and the pre-existing siren file survives.
            Assert.Equal(new[] { "horn #ship.wav", "siren #alarm.wav", "siren alarm.wav" },
                Directory.GetFiles(Path.Combine(Dir, "mods")).Select(Path.GetFileName).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void SoundImportOfABrokenFileGivesTheEmptyClipAndTriesAgain()
        {
            string broken = PathIn("mods/broken.wav");
            File.WriteAllText(broken, "not a wave");
            var import = new SoundImportExternalDelayed(broken, AudioType.WAV);
            // The test declares the message expected from the failed read of the broken file.
            Expect("did not load a .wav at all");

            AudioClip empty = import.GetClip();
            // The clip is a real object, yet Unity's overloaded == calls it null, which is how
            // callers see the empty clip.
            Assert.True(empty == null);
            Assert.False(empty is null);

            // Once the file is valid, the next GetClip reads it again, so the failed result was
            // not kept.
            File.WriteAllBytes(broken, Wav(100, new short[] { 1, 2, 3 }));
            Assert.Equal(3, import.GetClip().samples);
        }

        private static float[] Samples(AudioClip clip)
        {
            // GetData fills interleaved frames, so the buffer holds samples times channels floats.
            var data = new float[clip.samples * clip.channels];
            clip.GetData(data, 0);
            return data;
        }

        [Fact]
        public void MaterialCreatorSetsPropertiesNowAndLateTexturesWhenTheyArrive()
        {
            string file = PathIn("mods/colour.png");
            File.WriteAllBytes(file, Png(2, 2, Red));
            File.WriteAllBytes(PathIn("Tex/normal.png"), Png(4, 4, Blue));
            var creator = new MaterialCreator
            {
                Color = new TexImportExternal(file),
                Normal = new TexImportResourcesAsync("Tex/normal.png", true),
                Emission = new TexImportUnitTest()
            };

            // Reading the asserts, the arguments map as follows: Color.green to _Color, 0.02 to
            // _Parallax, 0.5 to _OcclusionStrength, 1.5 to _BumpScale, 2 to a 2x2 main-texture
            // scale, 0.25 to _Metal and 0.75 to _Smooth.
            Material material = creator.GenerateMaterial(ShaderType.GlassShader, false, Color.green, 0.02f, 0.5f, 1.5f, 2f, 0.25f, 0.75f);

            Assert.True(material.enableInstancing);
            Assert.Equal(Color.green, material.GetColor("_Color"));
            Assert.Equal(0.02f, material.GetFloat("_Parallax"));
            Assert.Equal(0.5f, material.GetFloat("_OcclusionStrength"));
            Assert.Equal(1.5f, material.GetFloat("_BumpScale"));
            Assert.Equal(0.25f, material.GetFloat("_Metal"));
            Assert.Equal(0.75f, material.GetFloat("_Smooth"));
            Assert.Equal(new Vector2(2, 2), material.mainTextureScale);
            // The eager colour importer has already read its texture, so it is set at once.
            Assert.Equal(2, material.GetTexture("_MainTex").width);
            // The async normal map has not loaded yet, so the slot starts empty.
            Assert.Null(material.GetTexture("_BumpMap"));
            // Both keywords are enabled up front, even though neither texture is in place yet.
            Assert.Equal(new[] { "_NORMALMAP", "_EMISSION" }, material.shaderKeywords);
            Assert.Null(material.GetTexture("_PaintMap"));

            // The slow texture is looked for every 0.1 s.
            FrameDriver.Frame(0.1f);
            // After two 0.1 s frames the late normal map is put onto the material already
            // returned. TexImportUnitTest never supplies an emission texture, so that slot stays
            // empty.
            FrameDriver.Frame(0.1f);
            Assert.Equal(4, material.GetTexture("_BumpMap").width);
            Assert.Null(material.GetTexture("_EmissionMap"));
        }
    }
}
