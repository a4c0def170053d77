/*
 * Tests a set of unrelated helpers, each against files or statics it prepares itself: adding up
 * file sizes in a folder tree, copying a code block out of a source file under a repository
 * folder, the test teardown's phase order and static resets, a plane collider pushing particles,
 * flag overlap on ResourceType, and the search for StreamingAssets folders that hold mods. Statics
 * that a test changes are put back by that test, CodeFinder.RepoDirectory in a finally block and
 * Get.IsUnitTesting by hand. ProjFinder runs in a second AppDomain so that its base folder can be
 * set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SeltaVel.Core.AssetReadWrite;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Enumerations;
using SeltaVel.Core.HandyFlags;
using SeltaVel.Core.Timing;
using SeltaVel.DocWriting;
using SeltaVel.Ftd.Autosave;
using SeltaVel.Ftd.LearningMaterial.LearningHelp;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Small
{
    /// <summary>
    /// Job 8: ProjFinder, AutosaveHelp.DirSize, CodeFinder, HandyFlag with the test teardown, the
    /// Dynamic Bone plane collider and EnumsExtensions.
    /// </summary>
    public class SmallHelpersTests : SmallWorld
    {
        [Fact]
        public void DirSizeAddsEveryFileInTheTree()
        {
            // Each 'x' is one byte in UTF-8, so the three files add up to 10 + 20 + 5 = 35 bytes.
            WriteFile("a.bin", new string('x', 10));
            WriteFile("sub/b.bin", new string('x', 20));
            WriteFile("sub/deeper/c.bin", new string('x', 5));
            // The empty folder adds nothing to the total and on its own measures 0.
            Directory.CreateDirectory(Path.Combine(Dir, "empty"));

            Assert.Equal(35, AutosaveHelp.DirSize(new DirectoryInfo(Dir)));
            Assert.Equal(0, AutosaveHelp.DirSize(new DirectoryInfo(Path.Combine(Dir, "empty"))));
        }

        [Fact]
        public void CodeFinderCopiesTheBlockAfterTheNamedLine()
        {
            // Saved here and restored in the finally block so later tests see the original folder.
            string repo = CodeFinder.RepoDirectory;
            CodeFinder.RepoDirectory = Dir;
            try
            {
                WriteFile("docs/Other.cs", "nothing to see\n");
                // The file and class are both named Dictionary, so the lookup by the generic
                // Dictionary type finds this block and not the decoy in docs.
                WriteFile("src/Dictionary.cs",
                    "namespace X\n{\n    public class Dictionary\n    {\n        public int A;\n        public int B() { return 1; }\n    }\n    class After { }\n}\n");

                // The brace line has 4 spaces, so 4 + 3 = 7 characters are cut from each copied line.
                Assert.Equal(" public int A;\n public int B() { return 1; }", CodeFinder.Find(typeof(Dictionary<int, string>)));
                // NicksName drops the generic arity from the type name, which leaves the name used
                // to find the file and class.
                Assert.Equal("Dictionary", typeof(Dictionary<int, string>).NicksName());

                // A missing file raises an exception whose message names the file.
                Exception noFile = Assert.Throws<Exception>(() => CodeFinder.Find("Missing.cs", "Missing"));
                Assert.Contains("Missing.cs", noFile.Message);
                // A file without the searched text raises an exception whose message contains
                // "TEXT".
                Exception noText = Assert.Throws<Exception>(() => CodeFinder.Find("Other.cs", "Widget"));
                Assert.Contains("TEXT", noText.Message);
            }
            finally
            {
                CodeFinder.RepoDirectory = repo;
            }
        }

        [Fact]
        public void TeardownRunsEachPhaseSingletonsFirstAndResetsRegisteredStatics()
        {
            var seen = new List<string>();
            // Any operation value serves here; it is banned before teardown so the reset can be
            // observed.
            var op = (Operation)7;

            // Non-default values are set first so the teardown's resets show in the callbacks and
            // the assertions.
            HandyFlag.CareAboutTerrainHeight = false;
            TutorialSettings.Stop.This(op);
            // Registered first but run last: callbacks run in phase order, not in the order they
            // were registered.
            TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Last, () => seen.Add("last"));
            TestTearDown.RegisterForSingletonTeardown(TeardownPhase.Zero, () => seen.Add("zero, terrain " + HandyFlag.CareAboutTerrainHeight));
            TestTearDown.RegisterForSingletonTeardown(TeardownPhase.One, () => seen.Add("one, terrain " + HandyFlag.CareAboutTerrainHeight));
            TestTearDown.RegisterForSingletonTeardown(TeardownPhase.SecondLast, () => seen.Add("second last, allowed " + TutorialSettings.AvailabilityOf.This(op)));
            Get.IsUnitTesting = false;

            // Within a phase the registered callbacks run before that phase's static resets. The
            // Zero callback still sees the terrain flag false, the One callback sees it reset to
            // true, and the SecondLast callback still sees the operation banned.
            InitHelp init = TestTearDown.PerformTeardown();

            Assert.NotNull(init);
            Assert.Equal(new[] { "zero, terrain False", "one, terrain True", "second last, allowed False", "last" }, seen);
            Assert.True(HandyFlag.CareAboutTerrainHeight);
            Assert.True(TutorialSettings.AvailabilityOf.This(op));
            // Teardown also turns unit-testing mode back on and installs a FakeTimer as
            // GameTimer.Instance.
            Assert.True(Get.IsUnitTesting);
            Assert.IsType<FakeTimer>(GameTimer.Instance);

            // Singleton callbacks run once; the static resets run on every teardown.
            HandyFlag.CareAboutTerrainHeight = false;
            // The seen count staying at 4 shows the callbacks are not run again, while the terrain
            // flag is reset a second time.
            TestTearDown.PerformTeardown();
            Assert.Equal(4, seen.Count);
            Assert.True(HandyFlag.CareAboutTerrainHeight);
            Get.IsUnitTesting = false;
        }

        [Fact]
        public void PlaneColliderPushesParticlesBackToItsSide()
        {
            var go = new GameObject("bone collider");
            go.transform.position = new Vector3(0, 2, 0);
            var plane = go.AddComponent<DynamicBonePlaneCollider>();
            // The object sits at y 2 and the centre adds 1 along the plane's direction, so the
            // plane passes through y 3.
            plane.m_Center = new Vector3(0, 1, 0);

            // Plane through (0, 3, 0) facing up; a particle 0.3 below it goes back onto it.
            var p = new Vector3(1, 2.7f, 0);
            // Returns true when the particle was moved; it ends on the plane at y 3, below which
            // it had been.
            Assert.True(plane.Collide(ref p, 0.5f));
            Near(new Vector3(1, 3, 0), p);
            p = new Vector3(0, 5, 0);
            // A particle above the plane with the default outside bound is left where it is, and
            // the call returns false.
            Assert.False(plane.Collide(ref p, 0.5f));
            Near(new Vector3(0, 5, 0), p);

            // The inside bound reverses the sides, so the particle at y 5 is pulled down onto the
            // plane at y 3.
            plane.m_Bound = DynamicBoneColliderBase.Bound.Inside;
            Assert.True(plane.Collide(ref p, 0.5f));
            Near(new Vector3(0, 3, 0), p);

            // Turned 90 degrees about z, the local x axis points up the world y axis.
            go.transform.rotation = Quaternion.Euler(0, 0, 90);
            plane.m_Direction = BoneDirection.X;
            plane.m_Bound = DynamicBoneColliderBase.Bound.Outside;
            plane.m_Center = Vector3.zero;
            p = new Vector3(4, 1, 0);
            // The plane now passes through the object's own position at y 2, and the particle at y
            // 1 is lifted to it.
            Assert.True(plane.Collide(ref p, 0f));
            Near(new Vector3(4, 2, 0), p);
        }

        [Fact]
        public void ResourceTypeMatchesWhenAnyFlagIsShared()
        {
            ResourceType rawAmmo = ResourceType.Raw | ResourceType.Ammo;
            // True because Ammo is in both values.
            Assert.True(rawAmmo.HasAFlagNoGarbage(ResourceType.Ammo | ResourceType.Fuel));
            Assert.False(rawAmmo.HasAFlagNoGarbage(ResourceType.Fuel | ResourceType.Convertable));
            // None has no bits, so it shares nothing with any value.
            Assert.False(rawAmmo.HasAFlagNoGarbage(ResourceType.None));
        }

        /// <summary>
        /// ProjFinder starts from Application.streamingAssetsPath, which the stand-in puts under the
        /// program's base folder, so it runs in a second domain whose base folder is in Dir.
        /// </summary>
        [Fact]
        public void ProjFinderListsStreamingFoldersThatHoldMods()
        {
            string projects = Path.Combine(Dir, "projects");
            string game = Path.Combine(projects, "game");
            Directory.CreateDirectory(game);
            // The test's assemblies are copied into the new base folder so the second domain can
            // load them.
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                File.Copy(dll, Path.Combine(game, Path.GetFileName(dll)));
            // A and the deeper B both have a Mods folder under StreamingAssets; C has
            // StreamingAssets without Mods and is left out of the result.
            Directory.CreateDirectory(Path.Combine(projects, "A", "StreamingAssets", "Mods"));
            Directory.CreateDirectory(Path.Combine(projects, "B", "deep", "StreamingAssets", "Mods"));
            Directory.CreateDirectory(Path.Combine(projects, "C", "StreamingAssets"));

            // The second domain's base folder is game, so the search starts from inside projects.
            AppDomain domain = AppDomain.CreateDomain("proj finder", null, new AppDomainSetup { ApplicationBase = game });
            string[] found;
            try
            {
                // Runs the static method in the other domain; the result comes back through
                // SetData and GetData as a string array.
                domain.DoCallBack(FindInThisDomain);
                found = (string[])domain.GetData("found");
            }
            finally
            {
                // Unloading in the finally block frees the domain even when the callback throws.
                AppDomain.Unload(domain);
            }

            // The result is sorted ordinally so the test does not depend on the order in which
            // folders are found; both report Selected as False.
            Assert.Equal(
                new[]
                {
                    Path.Combine(projects, "A", "StreamingAssets") + " False",
                    Path.Combine(projects, "B", "deep", "StreamingAssets") + " False"
                },
                found.OrderBy(s => s, StringComparer.Ordinal));
        }

        private static void FindInThisDomain()
        {
            // Each found folder is written as its path, a space and its Selected value.
            AppDomain.CurrentDomain.SetData("found", ProjFinder.FindStreamingFolders().Select(d => d.Path + " " + d.Selected).ToArray());
        }
    }
}
