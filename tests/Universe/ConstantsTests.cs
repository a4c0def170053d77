/*
 * Tests global game setup. Get.Initialise lays out the game and player folders, FeatureRelease
 * locks features by version and branch, the camera data maps the mouse to sea level, and UserInput
 * sets the cursor. These tests change statics: Get's game, Aux's private debug-build field, the
 * branch getter and the camera data. Each test restores them, in finally blocks or by calling
 * Initialise again with the unconfigured name, so that later tests start from the default.
 */
using System;
using System.IO;
using System.Reflection;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Frames;
using SeltaVel.Core.Help;
using SeltaVel.Core.UniverseRepresentation;
using SeltaVel.Core.UniverseRepresentation.Positioning;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Universe
{
    public class ConstantsTests : UniverseWorld
    {
        [Fact]
        public void InitialiseLaysOutTheGamesFoldersUnderTheDocumentsFolder()
        {
            string docs = Path.Combine(Dir, "Docs");
            string streaming = Path.Combine(Dir, "Streaming");
            // Here the documents folder is passed with a trailing separator and later without one;
            // both calls must reach the same root, or the readme check below would fail.
            Get.Initialise("Test Game", docs + Path.DirectorySeparatorChar, streaming);

            // Paths are built with forward slashes, with the game name added as a folder under the
            // documents folder.
            string root = docs + "/Test Game/";
            Assert.Equal("Test Game", Get.Game.GameName);
            Assert.Equal(root, Get.PermanentPaths.RootDir().ToString());
            Assert.Equal(streaming + "/Worlds/", Get.PermanentPaths.StreamingWorldsDir().ToString());
            // A core mod's folder is the Mods folder under streaming assets, followed by the mod's
            // name.
            Assert.Equal(Path.Combine(streaming, "Mods") + "/Core/", Get.PermanentPaths.GetSpecificCoreModDir("Core").ToString());
            Assert.True(Path.IsPathRooted(Get.PermanentPaths.OriginalLogFileName().ToString()));
            foreach (string folder in new[] { "Workshop Temp", "Lua Scripts", "Player Profiles", "Logs", "Mods" })
                Assert.True(Directory.Exists(root + folder), folder);
            Assert.True(File.Exists(root + "Imagery/ReadmeV1.txt"));
            Assert.True(File.Exists(root + "Sounds/ReadmeV1.txt"));

            // A readme the player changed is left alone.
            File.WriteAllText(root + "Imagery/ReadmeV1.txt", "mine");
            Get.Initialise("Test Game", docs, streaming);
            // Calling Initialise again leaves an existing readme with the player's text as it is.
            Assert.Equal("mine", File.ReadAllText(root + "Imagery/ReadmeV1.txt"));

            // No player name is valid until one is set, and setting one creates the profile's
            // folders.
            Assert.False(Get.ProfilePaths.PlayerNameValid);
            Get.ProfilePaths.ChangePlayerName("Ann");
            Assert.True(Get.ProfilePaths.PlayerNameValid);
            foreach (string folder in new[] { "Backup", "GAMESTATE", "Constructables", "SubObjectsVersion2", "PrefabsVersion2", "Screenshots", "Profile", "Missiles" })
                Assert.True(Directory.Exists(root + "Player Profiles/Ann/" + folder), folder);
            var planet = Guid.NewGuid();
            // A save lives under Saves, then the planet's Guid, then the slot number, in a file
            // named state.state.
            Assert.Equal(root + "Player Profiles/Ann/Saves/" + planet + "/3/state.state", Get.ProfilePaths.SaveStateFile(planet, 3).ToString());
            // Resetting to the unconfigured name keeps later tests from using this test's folders.
            Get.Initialise("Unconfigured game- call Get.Initialise", null, null);
        }

        [Fact]
        public void FeaturesUnlockByVersionOrBranchAndAllUnlockInDebugBuilds()
        {
            // Null is written to this private static before each debug check, so that IsDebugBuild
            // answers for the IsUnitTesting value set just before.
            FieldInfo debugBuild = typeof(Aux).GetField("_debugBuild", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                // A release player: the engine says this is not a debug build.
                debugBuild.SetValue(null, null);
                Get.IsUnitTesting = false;
                Assert.False(Aux.IsDebugBuild());
                // The false answer stays stored, so the checks below run as in a release build
                // although IsUnitTesting is true again.
                Get.IsUnitTesting = true;

                Get.Initialise("Feature test", null, null);
                Get.Game.SetVersion(2, 5, 0, 0, 0, 0);
                // Guid suffixes keep these labels apart from those of other tests, since the first
                // lock given for a label stands.
                string reached = "reached " + Guid.NewGuid();
                string beta = "beta " + Guid.NewGuid();
                FeatureRelease.LabelRelease(reached, new FeatureRelease.Lock(new Version(2, 5, 0)));
                FeatureRelease.LabelRelease(beta, new FeatureRelease.Lock(new Version(3, 0), "Beta"));
                // The first lock given for a label stands.
                FeatureRelease.LabelRelease(reached.ToUpper(), new FeatureRelease.Lock(new Version(9, 0)));

                // Labels match regardless of case, and the 2.5 lock stands over the later 9.0
                // lock; version 2.5 is reached, so the feature is released.
                Assert.Equal(ReleaseState.Released, FeatureRelease.IsReleased(reached.ToUpper()));
                // The beta feature needs version 3.0 on the "Beta" branch, and the game is at 2.5
                // on "public".
                Assert.Equal(ReleaseState.Locked, FeatureRelease.IsReleased(beta));
                Assert.True(FeatureRelease.IsLocked(beta));
                Assert.Equal(ReleaseState.NotLocked, FeatureRelease.IsReleased("never labelled " + Guid.NewGuid()));
                // A label that was never given a lock is NotLocked, while a blank label counts as
                // Released.
                Assert.Equal(ReleaseState.Released, FeatureRelease.IsReleased(" "));

                FeatureRelease.GetBranch = () => "BETA";
                // The branch "BETA" matches "Beta" regardless of case and lifts the lock.
                Assert.True(FeatureRelease.NotLocked(beta));
                FeatureRelease.GetBranch = () => "public";

                // Outside the game every build counts as a debug build.
                debugBuild.SetValue(null, null);
                // With the field cleared and IsUnitTesting true, IsDebugBuild is true and even the
                // locked beta feature reads as released.
                Assert.Equal(ReleaseState.Released, FeatureRelease.IsReleased(beta));
            }
            finally
            {
                FeatureRelease.GetBranch = () => "public";
                debugBuild.SetValue(null, null);
                Get.IsUnitTesting = true;
                Get.Initialise("Unconfigured game- call Get.Initialise", null, null);
            }
        }

        [Fact]
        public void TheCameraDataLocatesTheMouseAtSeaLevelAndUserInputSetsTheCursor()
        {
            AddFlatWorld();
            var cam = new GameObject("camera").AddComponent<Camera>();
            cam.transform.position = new Vector3(0, 10, 0);
            cam.transform.rotation = Quaternion.Euler(45, 0, 0);
            var global = new GlobalPositionFromTransform(PlanetList.MainFrame, cam.transform);
            try
            {
                Get.CamData.UpdateData(cam, global);
                Assert.True(Get.CamData.IsValid);
                Assert.Equal(new Vector3(0, 10, 0), Get.CamData.Position);

                // The middle of the screen looks 45 degrees down, meeting the sea 10 ahead.
                Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                // The camera sits 10 up and is pitched 45° down, so the ray through the middle of
                // the screen drops 10 over 10 forward and meets y = 0 at z = 10.
                Assert.True(MouseInFrame.MousePositionAtSeaLevelFlatEarth(out Vector3 atSea));
                Near(new Vector3(0, 0, 10), atSea, 1e-3f);
                // Looking up from above the sea finds nothing.
                cam.transform.rotation = Quaternion.Euler(-45, 0, 0);
                // Pitched 45° up from above the sea, the ray never meets it.
                Assert.False(MouseInFrame.MousePositionAtSeaLevelFlatEarth(out _));
                // From 10 below the sea, looking 45 degrees up meets it 10 ahead.
                cam.transform.position = new Vector3(0, -10, 0);
                Assert.True(MouseInFrame.MousePositionAtSeaLevelFlatEarth(out atSea));
                // From 10 below, the upward ray also meets the sea 10 ahead, so the search works
                // from either side.
                Near(new Vector3(0, 0, 10), atSea, 1e-3f);
            }
            finally
            {
                // Clearing the camera data leaves it invalid, with no transformer for later tests.
                Get.CamData.UpdateData(null, null);
            }

            Assert.False(Get.CamData.IsValid);
            Assert.Null(Get.CamData.CameraTransformer);

            var input = new UserInput();
            // While the UI is shown, mouse look is off and the cursor is free and visible.
            input.SetUiDisplayerState(true);
            Assert.False(input.MouseLookEnabled);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.True(Cursor.visible);

            input.PlayerWantsMouseLookInUi(true);
            input.SetGameControlOptions(true, true);
            // With the UI still shown, asking for mouse look turns it on and locks and hides the
            // cursor, while key controls and full game controls stay off despite the two true
            // arguments.
            Assert.True(input.MouseLookEnabled);
            Assert.False(input.KeyControlsEnabled);
            Assert.False(input.AllGameControlsEnabled);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.False(Cursor.visible);
        }
    }
}
