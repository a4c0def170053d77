/*
 * Tests for small Unity helpers in a world advanced by FrameDriver.Frame, which runs one frame and
 * can take a number of seconds. They cover filing objects into named folders, the shared parent
 * transform, a text cube sized to a box, a particle lightning bolt, repeating random offsets,
 * key-edge events, layers and masks, the connection tester, camera following, timed destruction,
 * unparenting, mouse coordinates and an inert save class. Tests that change shared statics restore
 * them in finally blocks so later tests start clean; these statics include key events, Network
 * results and camera data.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Unity;
using UnityEngine;
using Xunit;

namespace SeltaVel.Core.Tests.Assets
{
    /// <summary>
    /// Job 7: the small Unity helpers.
    /// </summary>
    public class UnityHelperTests : AssetsWorld
    {
        /// <summary>
        /// A position source whose Valid flag the bolt test clears to make the bolt drop its
        /// particles. CleanUp does nothing.
        /// </summary>
        private class Target : IPositionReturn
        {
            public Vector3 Position { get; set; }
            public bool Valid { get; set; } = true;

            public void CleanUp()
            {
            }
        }

        [Fact]
        public void TransformOrganiserFilesObjectsIntoNamedFoldersAndEmptiesThem()
        {
            var ship = new GameObject("ship").transform;
            ship.position = new Vector3(1, 2, 3);
            var boat = new GameObject("boat").transform;
            var missile = new GameObject("missile").transform;

            // Organise files each object under a named folder, and both folders sit under one root
            // called Transform Organiser. The two Ships objects share one folder, and the ship
            // keeps its world position (1,2,3).
            TransformOrganiser.Instance.Organise(ship, "Ships");
            TransformOrganiser.Instance.Organise(boat, "Ships");
            TransformOrganiser.Instance.Organise(missile, "Missiles");

            Transform ships = ship.parent;
            Assert.Equal("Ships", ships.name);
            Assert.Same(ships, boat.parent);
            Assert.Equal("Transform Organiser", ships.parent.name);
            Assert.Same(ships.parent, missile.parent.parent);
            Near(new Vector3(1, 2, 3), ship.position);

            // ClearObjects destroys the objects in the named folder but keeps the folder itself,
            // and an unknown name changes nothing. After the frame, Unity's == null reports the
            // destroyed objects.
            TransformOrganiser.Instance.ClearObjects("Ships");
            TransformOrganiser.Instance.ClearObjects("Nothing");
            FrameDriver.Frame();
            Assert.True(ship == null);
            Assert.True(boat == null);
            Assert.False(ships == null);
            Assert.False(missile == null);

            // A scene-change event also destroys filed objects, so the missile is gone after the
            // next frame.
            GameEvents.SceneChange.CallMyEvent();
            FrameDriver.Frame();
            Assert.True(missile == null);
        }

        [Fact]
        public void TransformerIsOneSharedParentMadeAgainAfterItIsDestroyed()
        {
            // Instance creates one object named TRANSFORMER and returns it on every call. Once it
            // is destroyed, the next call makes a new one rather than handing back the dead one.
            Transform first = Transformer.Instance;
            Assert.Equal("TRANSFORMER", first.name);
            Assert.Same(first, Transformer.Instance);

            Object.Destroy(first.gameObject);
            FrameDriver.Frame();

            Assert.False(Transformer.Instance == null);
            Assert.NotSame(first, Transformer.Instance);
        }

        /// <summary>
        /// Box from (-2,-1,-0.5) to (2,1,0.5): size (4,2,1). The left face sits at x = -2 and spans
        /// z by y; text of 11 characters on it is scaled 0.165 x 1 / 11 = 0.015, and on the forward
        /// face (x extent 4) 2 characters are scaled 0.165 x 4 / 2 = 0.33.
        /// </summary>
        [Fact]
        public void TextCubePlacesItsFacesAndScalesTextToFit()
        {
            var cube = new GameObject("cube");
            foreach (string face in new[] { "left face", "right face", "up face", "forward face", "back face" })
            {
                var child = new GameObject(face);
                child.AddComponent<TextMesh>();
                child.transform.parent = cube.transform;
            }

            // Adding TextCube deactivates its object, and the Active property switches it back on.
            var textCube = cube.AddComponent<TextCube>();
            Assert.False(cube.activeSelf);
            textCube.Active = true;
            Assert.True(cube.activeSelf);

            // The cube moves to the box's position, and each face is placed on its side of the box
            // and scaled to span it. The left face goes to x -2 with scale (1,2,1): z extent 1, y
            // extent 2, depth 1.
            textCube.SetSizePositionRotation(new BoundingBox(new Vector3(5, 0, 0), Quaternion.identity, new Vector3(-2, -1, -0.5f), new Vector3(2, 1, 0.5f)));
            Transform left = cube.transform.Find("left face");
            Near(new Vector3(5, 0, 0), cube.transform.position);
            Near(new Vector3(-2, 0, 0), left.localPosition);
            Near(new Vector3(1, 2, 1), left.localScale);

            // Setting text rescales the face evenly in x and y from its width and character count,
            // and leaves z at 1.
            textCube.SetTextLeft("hello world");
            textCube.SetTextForward("AB");
            Assert.Equal("hello world", left.GetComponent<TextMesh>().text);
            Near(new Vector3(0.015f, 0.015f, 1), left.localScale);
            Near(new Vector3(0.33f, 0.33f, 1), cube.transform.Find("forward face").localScale);

            // A new size clears the texts, so the same text is scaled again: 0.165 x 2 / 11 = 0.03.
            textCube.SetSizePositionRotation(new BoundingBox(Vector3.zero, Quaternion.identity, new Vector3(-2, -1, -1), new Vector3(2, 1, 1)));
            textCube.SetTextLeft("hello world");
            Near(new Vector3(0.03f, 0.03f, 1), left.localScale);
        }

        /// <summary>
        /// From (0,0,0) to (100,0,0) the 100 particles step by (1,0,0) and particle i gets i/100 of
        /// a noise offset (each axis within about [-1,1]): the first lies exactly at (1,0,0), and
        /// particle i within i/100 x 1.1 x sqrt(3) of (i+1,0,0).
        /// </summary>
        [Fact]
        public void LightningBoltStringsParticlesToItsTargetAndClearsWhenItGoes()
        {
            // SetTarget stores the target, and the first frame lays out all 100 particles between
            // the bolt and the target.
            var bolt = new GameObject("bolt").AddComponent<LightningBolt>();
            var target = new Target { Position = new Vector3(100, 0, 0) };
            bolt.SetTarget(target);

            FrameDriver.Frame();

            var system = bolt.GetComponent<ParticleSystem>();
            var particles = new ParticleSystem.Particle[100];
            Assert.Equal(100, system.GetParticles(particles));
            Near(new Vector3(1, 0, 0), particles[0].position);
            for (int i = 1; i < 100; i++)
                Assert.True((particles[i].position - new Vector3(i + 1, 0, 0)).magnitude <= i / 100f * 1.1f * Mathf.Sqrt(3));
            // At least one particle off the axis shows that noise was applied.
            Assert.Contains(particles, p => p.position.y != 0f);

            // Once the target reports invalid, the next frame clears every particle.
            target.Valid = false;
            FrameDriver.Frame();
            Assert.Equal(0, system.particleCount);
        }

        [Fact]
        public void RandomOffsetsRepeatEvery999Calls()
        {
            // With Speed and Scale of 1, each GetOffset call returns the next offset in a cycle of
            // 999. Over one cycle more than 900 values differ, and calls 1000 and 1001 repeat the
            // first two.
            var offsets = new RandomPositionOffsets { Speed = 1, Scale = 1 };

            var first = new List<Vector3>();
            for (int i = 0; i < 999; i++)
                first.Add(offsets.GetOffset());

            Assert.True(first.Distinct().Count() > 900);
            Assert.Equal(first[0], offsets.GetOffset());
            Assert.Equal(first[1], offsets.GetOffset());
        }

        [Fact]
        public void KeyPressListenerRaisesEventsOnTheirKeyEdges()
        {
            // Counting handlers are attached to three shared static events and detached in
            // finally, because the events outlive the test.
            int f1 = 0, escape = 0, screenShot = 0;
            KeyPressEvent.DKeyPressEvent onF1 = () => f1++, onEscape = () => escape++, onScreenShot = () => screenShot++;
            KeyPressEvents._F1.KeyPressed += onF1;
            KeyPressEvents._ESC.KeyPressed += onEscape;
            KeyPressEvents.ScreenShot.KeyPressed += onScreenShot;
            try
            {
                // The listener checks key conditions each frame and raises events on key edges.
                new GameObject("keys").AddComponent<KeyPressListener>();

                // F1 held for two frames fires once, on the press. Escape held down fires nothing,
                // because its event fires on release.
                Input.SetKey(KeyCode.F1, true);
                Input.SetKey(KeyCode.Escape, true);
                FrameDriver.Frame();
                FrameDriver.Frame();
                Assert.Equal(1, f1);
                Assert.Equal(0, escape);

                // Releasing Escape fires it once.
                Input.SetKey(KeyCode.Escape, false);
                FrameDriver.Frame();
                Assert.Equal(1, escape);

                // ScreenShot has no condition until the game gives it one.
                Input.SetKey(KeyCode.F12, true);
                FrameDriver.Frame();
                Assert.Equal(0, screenShot);
                // Once a condition is set, the F12 key already held fires the event on the next
                // frame. The condition is cleared in finally so other tests see none.
                KeyPressEvents.ScreenShot.fnCondition = () => Input.GetKey(KeyCode.F12);
                FrameDriver.Frame();
                Assert.Equal(1, screenShot);
            }
            finally
            {
                KeyPressEvents._F1.KeyPressed -= onF1;
                KeyPressEvents._ESC.KeyPressed -= onEscape;
                KeyPressEvents.ScreenShot.KeyPressed -= onScreenShot;
                KeyPressEvents.ScreenShot.fnCondition = null;
            }
        }

        [Fact]
        public void LayersAreSetDownTheTreeAndMasksHoldTheirBits()
        {
            // The grandchild is inactive, yet SetLayerRecursive still reaches it.
            var root = new GameObject("root");
            var child = new GameObject("child");
            var grandChild = new GameObject("grandchild");
            child.transform.parent = root.transform;
            grandChild.transform.parent = child.transform;
            grandChild.SetActive(false);

            // Smoke is layer 20, and it is set on every level of the tree.
            root.SetLayerRecursive(Layers.Smoke);
            Assert.Equal(20, grandChild.layer);
            Assert.True(child.IsLayer(Layers.Smoke));
            // SetLayer changes only the object it is called on, so the child stays on 20.
            root.SetLayer((ViewDistanceLayer)24);
            Assert.Equal(24, root.layer);
            Assert.Equal(20, child.layer);

            // noShieldNoSmoke leaves out the shield layer, smoke and layer 22, but keeps terrain.
            // WheelCasting holds the same bits as Terrain, and reflectionProbe includes layer 24,
            // which root now has.
            Assert.True(LayerMasks.smoke.IsInLayerMask(child));
            Assert.False(LayerMasks.noShieldNoSmoke.IsInLayerMask(child));
            Assert.False(LayerMasks.noShieldNoSmoke.IsInLayerMask((int)Layers.Shield));
            Assert.False(LayerMasks.noShieldNoSmoke.IsInLayerMask(22));
            Assert.True(LayerMasks.noShieldNoSmoke.IsInLayerMask((int)Layers.Terrain));
            Assert.Equal(LayerMasks.Terrain.value, LayerMasks.WheelCasting.value);
            Assert.True(LayerMasks.reflectionProbe.IsInLayerMask(root));
        }

        [Fact]
        public void OnlyLimitedNatPairsWithASymmetricSideCannotConnect()
        {
            // CanConnectTo refuses only pairs where both sides are limited NAT and at least one is
            // symmetric. A full-cone or undetermined side connects even to a symmetric one.
            TestConnection test = TestConnection.Instance;

            Assert.False(test.CanConnectTo(ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted, ConnectionTesterStatus.LimitedNATPunchthroughSymmetric));
            Assert.False(test.CanConnectTo(ConnectionTesterStatus.LimitedNATPunchthroughSymmetric, ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted));
            Assert.False(test.CanConnectTo(ConnectionTesterStatus.LimitedNATPunchthroughSymmetric, ConnectionTesterStatus.LimitedNATPunchthroughSymmetric));
            Assert.True(test.CanConnectTo(ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted, ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted));
            Assert.True(test.CanConnectTo(ConnectionTesterStatus.NATpunchthroughFullCone, ConnectionTesterStatus.LimitedNATPunchthroughSymmetric));
            Assert.True(test.CanConnectTo(ConnectionTesterStatus.Undetermined, ConnectionTesterStatus.LimitedNATPunchthroughSymmetric));
        }

        /// <summary>
        /// A blocked public port starts a NAT probe with a 10 s allowance from time 0; at 6 s the
        /// test is still waiting, at 12 s it gives up and suggests NAT, which a machine with a
        /// public address will not use.
        /// </summary>
        [Fact]
        public void ConnectionTestGivesUpOnABlockedPortAfterTenSeconds()
        {
            // The singleton's flags and the Network results are set by hand to give an untested
            // starting state. The Network values return to their defaults in finally.
            TestConnection test = TestConnection.Instance;
            test.doneTesting = false;
            test.probingPublicIP = false;
            Network.PublicAddress = true;
            Network.ConnectionTestResult = ConnectionTesterStatus.PublicIPPortBlocked;
            Network.NatTestResult = ConnectionTesterStatus.PublicIPPortBlocked;
            try
            {
                // A blocked public port makes StartTest begin a public-address probe without
                // choosing NAT yet.
                test.StartTest();
                Assert.False(test.UseNatActual);
                Assert.True(test.probingPublicIP);

                FrameDriver.Frame(6f);
                Assert.False(test.doneTesting);

                FrameDriver.Frame(6f);
                Assert.True(test.doneTesting);
                Assert.Equal("When starting a server the NAT punchthrough feature should (but won't) be enabled. Contact the developers.", test.shouldEnableNatMessage);
            }
            finally
            {
                Network.PublicAddress = false;
                Network.ConnectionTestResult = ConnectionTesterStatus.Undetermined;
                Network.NatTestResult = ConnectionTesterStatus.Undetermined;
            }
        }

        [Fact]
        public void FollowMainCamCopiesTheCameraPose()
        {
            var camera = new GameObject("camera").AddComponent<Camera>();
            camera.transform.position = new Vector3(1, 2, 3);
            camera.transform.rotation = Quaternion.Euler(0, 90, 0);
            var follower = new GameObject("follower").AddComponent<FollowMainCam>();
            // Camera data is supplied by hand and reset to null in finally, so later tests see no
            // camera.
            Get.CamData.UpdateData(camera, null);
            try
            {
                // The first frame only finds the camera; copying starts on the next.
                FrameDriver.Frame();
                Near(Vector3.zero, follower.transform.position);
                FrameDriver.Frame();
                Near(new Vector3(1, 2, 3), follower.transform.position);
                Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), follower.transform.rotation) < 1e-3f);

                // Once following has started, later camera moves are copied on the very next
                // frame.
                camera.transform.position = new Vector3(-4, 0, 0);
                FrameDriver.Frame();
                Near(new Vector3(-4, 0, 0), follower.transform.position);
            }
            finally
            {
                Get.CamData.UpdateData(null, null);
            }
        }

        [Fact]
        public void TimedObjectDestructorDestroysAfterItsTimeOutKeepingChildrenIfAsked()
        {
            var keeper = new GameObject("keeper");
            var kept = new GameObject("kept");
            kept.transform.parent = keeper.transform;
            var dropper = new GameObject("dropper");
            var dropped = new GameObject("dropped");
            dropped.transform.parent = dropper.transform;
            // The keeper detaches its children before it goes and the dropper does not, so only
            // the dropper's child is destroyed with it.
            var keep = keeper.AddComponent<TimedObjectDestructor>();
            keep.timeOut = 0.5f;
            keep.detachChildren = true;
            dropper.AddComponent<TimedObjectDestructor>().timeOut = 0.5f;

            // Start runs in the first frame, at 0.25 s, so both go at 0.75 s.
            FrameDriver.Frame(0.25f);
            FrameDriver.Frame(0.25f);
            // At 0.5 s, only 0.25 s has passed since Start, so the 0.5 s timeout has not yet run
            // out.
            Assert.False(keeper == null);
            FrameDriver.Frame(0.25f);

            Assert.True(keeper == null);
            Assert.True(dropper == null);
            Assert.False(kept == null);
            // The detached child ends up at the scene root.
            Assert.Null(kept.transform.parent);
            Assert.True(dropped == null);
        }

        [Fact]
        public void UnparentMovesItsObjectToTheRootKeepingItsWorldPosition()
        {
            var parent = new GameObject("parent").transform;
            parent.position = new Vector3(1, 1, 1);
            parent.rotation = Quaternion.Euler(0, 90, 0);
            var child = new GameObject("child").transform;
            child.parent = parent;
            child.localPosition = new Vector3(0, 0, 2);
            // Unparent acts during the first frame.
            child.gameObject.AddComponent<Unparent>();

            FrameDriver.Frame();

            Assert.Null(child.parent);
            // Local (0,0,2) turned 90 degrees about y is (2,0,0), plus the parent's (1,1,1).
            Near(new Vector3(3, 1, 1), child.position);
        }

        [Fact]
        public void MouseFlipsYForTheGui()
        {
            // GUI y counts from the top of the screen, so screen y 80 on a 1080-high screen
            // becomes 1080 - 80 = 1000. Both variants agree.
            Screen.height = 1080;
            Input.mousePosition = new Vector3(100, 80, 0);

            Assert.Equal(new Vector2(100, 1000), Mouse.MousePositionToGuiCoords());
            Assert.Equal(new Vector2(100, 1000), Mouse.MousePositionToGuiCoords_GuiOnly());
        }

        [Fact]
        public void Es2IsInert()
        {
            // ES2 keeps nothing here: Exists is false, Load gives the default 0, LoadRaw gives
            // null, and GetFiles returns a fixed one-item array whatever the path.
            ES2.Save(5, "slot");

            Assert.False(ES2.Exists("slot"));
            Assert.Equal(0, ES2.Load<int>("slot"));
            Assert.Null(ES2.LoadRaw("slot"));
            Assert.Equal(new[] { "S" }, ES2.GetFiles("anything"));
        }
    }
}
