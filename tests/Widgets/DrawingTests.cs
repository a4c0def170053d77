/*
 * Exercises the vector-line drawing code through its shared Real instance: symbol markers, button
 * feedback attached to plots and shapes, plotter figures on the 2D screen line, right-drag order
 * placement and group order transforms. The constructor builds a top-down orthographic camera. On
 * the first run only, it fills the line material loaders and style object through reflection,
 * prepares VectorLines, keeps the result in a static field and detaches it from the game events.
 * Every later test just resets the Current and VL2DScreen wrappers. Input is scripted: GuiFrame
 * sets the mouse and the OnGUI action, GUI.ClickAt queues clicks, and FrameDriver.Frame runs one
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Drawing;
using SeltaVel.Core.Frames;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Types;
using UnityEngine;
using Vectrosity;
using Xunit;

namespace SeltaVel.Core.Tests.Widgets
{
    /// <summary>
    /// Gives a test a way to run code inside OnGUI, where GUI buttons see clicks; GuiFrame swaps
    /// the Draw action before each frame.
    /// </summary>
    public class GuiHost : MonoBehaviour
    {
        public Action Draw;

        private void OnGUI() => Draw?.Invoke();
    }

    /// <summary>
    /// VectorLines set up as the game does, with a top-down orthographic camera on a 1920x1080
    /// screen where one world unit is one pixel: world (x, 0, z) lands on GUI point (960 + x, 540 - z).
    /// The line materials and styles stand in for the assets the game ships.
    /// </summary>
    public class DrawingTests : WidgetsWorld
    {
        /// <summary>
        /// Static, so VectorLines is prepared and unhooked once for all tests; each constructor
        /// after the first only resets the wrappers it draws on.
        /// </summary>
        private static Real _real;

        private readonly GuiHost _gui;

        public DrawingTests()
        {
            var eye = new GameObject("map camera");
            eye.transform.position = new Vector3(0, 100, 0);
            eye.transform.rotation = Quaternion.Euler(90, 0, 0);
            var camera = eye.AddComponent<Camera>();
            camera.orthographic = true;
            // A half-height of 540 makes the view 1080 units tall on the 1080-pixel screen, one
            // unit per pixel. Looking straight down from y 100 puts world x to the right and world
            // z up the screen.
            camera.orthographicSize = 540;
            Get.CamData.UpdateData(camera, null);
            if (_real == null)
            {
                foreach (var loader in new[] { R_VectorLines.ThreeDLineMaterial, R_VectorLines.ThreeDLineMaterialNormal })
                {
                    // Filling each loader's cache with a shaderless material and marking it loaded
                    // lets Prepare find materials already in place.
                    SetField(loader, "_cache", new Material((Shader)null));
                    SetField(loader, "_loaded", true);
                }
                SetField(R_VectorLines.SO_VectorLines, "LoadedObject", ScriptableObject.CreateInstance<SO_VectorLines>());
                SetField(R_VectorLines.SO_VectorLines, "_loaded", true);
                // Prepare takes the camera transformer from the camera data set just above.
                VectorLines.Prepare(Get.CamData.CameraTransformer);
                _real = (Real)VectorLines.i;
                // The tests call its update methods themselves; left on the game events, its
                // handlers would fail every later test teardown.
                foreach (object gameEvent in new object[] { GameEvents.AfterLateUpdate, GameEvents.UpdateEventTwo, GameEvents.FixedUpdateEventFour,
                             GameEvents.PrePreLateUpdate, GameEvents.PrePreFixedUpdateEvent, GameEvents.PrePreUpdateEvent })
                    Unregister(gameEvent, _real);
            }
            // Because _real is shared, lines drawn by the previous test must be cleared before
            // this one draws.
            _real.Current.Reset();
            _real.VL2DScreen.Reset();
            _gui = new GameObject("gui").AddComponent<GuiHost>();
        }

        private static void Unregister(object gameEvent, object owner)
        {
            // Reads the event's private multicast delegate and calls UnregWithEvent for each
            // handler whose target is owner; handlers of other owners stay registered.
            var handlers = GetField<Delegate>(gameEvent, "Event");
            foreach (Delegate handler in handlers.GetInvocationList())
                if (handler.Target == owner)
                    gameEvent.GetType().GetMethod("UnregWithEvent").Invoke(gameEvent, new object[] { handler });
        }

        /// <summary>The stand-in line a wrapper draws on.</summary>
        private static VectorLine LineOf(IVectorLineWrapper wrapper) => GetField<VectorLine>(wrapper, "_line");

        /// <summary>One frame with the mouse at a GUI point, running draw in its OnGUI pass.</summary>
        private void GuiFrame(Vector2 mouse, Action draw)
        {
            // GUI y counts down from the top but Input y counts up from the bottom, so GUI (970,
            // 519) becomes input y 1080 - 519 = 561.
            Input.mousePosition = new Vector3(mouse.x, Screen.height - mouse.y, 0);
            _gui.Draw = draw;
            FrameDriver.Frame();
        }

        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 1e-3f, $"expected {expected}, got {actual}");
        }

        [Fact]
        public void SymbolDrawerMarkerEndsAsSegmentsOnTheLineAndItsButtonAnswersClicks()
        {
            var drawer = new SymbolDrawer(u => u.ToSingle(), null, null);
            SymbolRequest cross = drawer.AddCross(new Vector3d(10.5, 0, 20.5), 4, Color.red, 3);
            bool left = false, right = false, hovered = false;
            cross.ButtonPressedCallback = () => left = true;
            cross.RightButtonPressedCallback = () => right = true;
            cross.OnGUICallback = () => hovered = true;
            cross.ToolTipStringToUse = "enemy";

            drawer.Render();
            _real.AfterLateUpdate();

            VectorLine line = LineOf(_real.Current);
            Assert.True(line.DrawnIn3D);
            // A cross of size 4 at (10.5, 20.5) puts its arm ends 2 away on each axis, drawn as
            // two segments with one colour each.
            Assert.Equal(new[] { new Vector3(8.5f, 0, 22.5f), new Vector3(12.5f, 0, 18.5f), new Vector3(8.5f, 0, 18.5f), new Vector3(12.5f, 0, 22.5f) }, line.DrawnPoints3);
            Assert.Equal(new Color32[] { Color.red, Color.red }, line.DrawnColors);

            // The button covers the corners, padded by 2 pixels.
            Assert.Equal(new Rect(966, 515, 8, 8), cross.GUIRect);
            // The rect checked above comes from the corners in GUI space: x 968.5 and y 517.5
            // truncate to 968 and 517, less 2 gives 966 and 515, and the 4-pixel span plus 2 on
            // each side gives 8. A left click at (970, 519), inside it, runs the press callback
            // and, with the mouse over it, the OnGUI callback.
            GUI.ClickAt(new Vector2(970, 519));
            GuiFrame(new Vector2(970, 519), drawer.GUIEntry);
            Assert.True(left);
            Assert.True(hovered);
            Assert.False(right);
            // Button 1 is the right button; the click lands on the cross even though the mouse is
            // moved away to (500, 500) for this frame.
            GUI.ClickAt(new Vector2(970, 519), 1);
            GuiFrame(new Vector2(500, 500), drawer.GUIEntry);
            Assert.True(right);
        }

        private class Tip : IToolTip
        {
            public GUIStyle BoxStyle => GUIStyle.none;
            public Vector2 SizeNeeded() => Vector2.one;
            public void Draw(Vector2 fullSize) { }
            public bool InfoOnly => true;
            public Vector2? FractionalPositionOverride { get; set; }
            public bool HasContent => true;
            public string GetHashString() => "tip";
        }

        private class TipDisplay : ITipDisplay
        {
            /// <summary>
            /// Records every tip handed to SetTip, in order, so a test can see which tips were
            /// shown.
            /// </summary>
            public readonly List<IToolTip> Shown = new List<IToolTip>();
            public void SetTip(IToolTip tip) => Shown.Add(tip);
        }

        private class Ring : UiInstructionForCircle
        {
            public int Shown;
            public Ring(Vector3 centre, float radius) : base(centre, radius) { }
            /// <summary>
            /// Counts DisplayTip calls so the test can see whether the ring reacted to the mouse.
            /// </summary>
            public override void DisplayTip() => Shown++;
        }

        [Fact]
        public void LastPlotFeedbackBecomesAButtonWithHoverTipAfterTheNextRender()
        {
            IVectorLineWrapper current = _real.Current;
            var centre = new Vector3(-100.5f, 0, 50.5f);
            current.Square(centre, 10, Color.yellow, 2);
            int left = 0;
            var button = new VectorLineWrapperUiInstruction { tooltipString = "base", OnButtonPress = () => left++ };
            current.AddUiFeedbackForTheLastPlot(button, centre);
            // x from -105.5 to -95.5 and z from 45.5 to 55.5, truncated to pixels and padded by 2.
            Assert.Equal(new Rect(852, 482, 14, 14), button.uiRect);
            // The rect truncates GUI x 854.5 and y 484.5 to 854 and 484 and pads by 2 each way,
            // giving 14 for the 10-unit square. The central point is the centre mapped without
            // rounding: 960 - 100.5 and 540 - 50.5.
            Near(new Vector2(859.5f, 489.5f), button.centralPosition.Value);

            var tip = new Tip();
            int hovered = 0, rightClicks = 0;
            current.Line(new Vector3(200.5f, 0, 0.5f), new Vector3(210.5f, 0, 0.5f), Color.white);
            current.Line(new Vector3(210.5f, 0, 0.5f), new Vector3(210.5f, 0, 10.5f), Color.white, 2f, false);
            // This feedback attaches to the last plot, which, per the check below, covers both
            // lines just drawn.
            current.AddUiFeedbackForTheLastPlot("corner", () => hovered++, null, () => rightClicks++, tip, null);
            var ring = new Ring(new Vector3(0, 0, -300), 50);
            current.AddUiFeedbackForShape(ring);

            var display = new TipDisplay();
            // Before AfterLateUpdate none of the new feedback is active, so nothing is shown even
            // with the mouse over the square.
            GuiFrame(new Vector2(859, 489), () => _real.OnGuiEntry(display));
            Assert.Empty(display.Shown);

            _real.AfterLateUpdate();
            // The square's button answers this left click with one press and passes no tip to the
            // display.
            GUI.ClickAt(new Vector2(859, 489));
            GuiFrame(new Vector2(859, 489), () => _real.OnGuiEntry(display));
            Assert.Equal(1, left);
            Assert.Empty(display.Shown);

            // The second plot joined two lines, so its area spans x 200 to 210 and z 0 to 10.
            GUI.ClickAt(new Vector2(1162, 530), 1);
            // GUI (1162, 530) is world x 202, z 10, inside the joined plot's area: the right
            // click, the hover callback and the tip each fire once.
            GuiFrame(new Vector2(1162, 530), () => _real.OnGuiEntry(display));
            Assert.Equal(1, rightClicks);
            Assert.Equal(1, hovered);
            Assert.Equal(new IToolTip[] { tip }, display.Shown);

            // The ring answers within 5 pixels of its edge only: GUI centre (960, 840), radius 50.
            GuiFrame(new Vector2(960, 790), () => _real.OnGuiEntry(display));
            // The ring's centre maps to GUI (960, 840). The mouse at (960, 790) sits on its
            // 50-pixel edge and triggers one DisplayTip, while the centre itself, 50 pixels in
            // from the edge, triggers none.
            GuiFrame(new Vector2(960, 840), () => _real.OnGuiEntry(display));
            Assert.Equal(1, ring.Shown);
        }

        [Fact]
        public void PlotterDrawsDataInItsFigureThroughTheScreenLine()
        {
            var plotter = new Plotter();
            // The figure rect (100, 100, 200, 100) maps x 0..10 across 200 pixels and y 0..1
            // across 100, so x 5 is pixel 200 and y 0.5 is 930.
            plotter.Setup(new Rect(100, 100, 200, 100), new Vector2(0, 10), new Vector2(0, 1), false);
            plotter.Line(new[] { 0f, 5f, 10f }, new[] { 0f, 1f, 0.5f }, Color.cyan, 3f);
            bool picked = false;
            plotter.Squares(new[] { 5f }, new[] { 0.5f }, new[] { Color.green }, new[] { 1f }, new[] { 4f }, new Action[] { () => picked = true });
            // Update pushes the 2D screen line that the points are read from below.
            _real.Update(null);

            VectorLine line = LineOf(_real.VL2DScreen);
            Assert.False(line.DrawnIn3D);
            // The figure's bottom is 1080 - 200 = 880 pixels up; y 1 is its top at 980.
            Assert.Equal(new[] { new Vector2(100, 880), new Vector2(200, 980), new Vector2(200, 980), new Vector2(300, 930) }, line.DrawnPoints2.Take(4));
            // The square starts from its last corner, so its first side runs down the left edge.
            Assert.Equal(new[] { new Vector2(196, 934), new Vector2(196, 926) }, line.DrawnPoints2.Skip(4).Take(2));
            // Six segments: two for the three-point data line and four for the square, whose last
            // side carries its green.
            Assert.Equal(6, line.DrawnWidths.Count);
            Assert.Equal(3f, line.DrawnWidths[0]);
            Assert.Equal((Color32)Color.green, line.DrawnColors[5]);

            // Its click area is kept in the 1280x800 GUI layout: (200, 930) becomes (133.3, 111.1).
            GUI.ClickAt(new Vector2(133, 111));
            // Screen (200, 930) counts from the bottom, so GUI y is 1080 - 930 = 150; scaling by
            // 1280/1920 and 800/1080 gives (133.3, 111.1). The mouse sits at zero, and only the
            // queued click reaches the square.
            GuiFrame(Vector2.zero, plotter.OnGui);
            Assert.True(picked);
        }

        private class Frame : IReferenceFrame
        {
            /// <summary>
            /// Whatever this holds is returned as the mouse point at sea level, which is how the
            /// test scripts the drag.
            /// </summary>
            public Vector3 Mouse;
            public bool MousePositionAtSeaLevelInFrame(out Vector3 p)
            {
                p = Mouse;
                return true;
            }
            public float RepresentedLength => 1000f;
            public Vector3 GameToGameOnFrame_Position(Vector3 p) => p;
            public float GameToFrame_Scale(float length) => length;
            /// <summary>
            /// Raises the point to the altitude and reports its sea-level foot, which
            /// order.PositionAtSeaLevel is checked against.
            /// </summary>
            public void ChangeAltitudeOfFramePoint(ref Vector3 position, float altitude, out Vector3 pointAtSeaLevel)
            {
                pointAtSeaLevel = new Vector3(position.x, 0, position.z);
                position.y = altitude;
            }
            /// <summary>
            /// Frame points are also universe points here, so order.UniversePosition repeats the
            /// frame position.
            /// </summary>
            public Vector3d FramePositionToUniversePosition(Vector3 framePoint) => new Vector3d(framePoint);
            public Vector3 GameToFrame_Scale(Vector3 size) => throw new NotSupportedException();
            public Quaternion GameToFrame_Rotation(Quaternion q) => throw new NotSupportedException();
            public bool IsMouseOnFrame() => throw new NotSupportedException();
            public bool IsGamePointInFrame(Vector3 p) => throw new NotSupportedException();
            public float DistanceBelowWhichFullOrderIsDrawnRatherThanDirectionArrow => throw new NotSupportedException();
            public Vector3 GameToFrame_Direction(Vector3 d) => throw new NotSupportedException();
            public Vector3 GlobalPositionToLocalPosition(Vector3 p) => throw new NotSupportedException();
            public Vector3 FrameToGame_Scale(Vector3 f) => throw new NotSupportedException();
        }

        [Fact]
        public void RightDragSetsOrderPositionHeadingAndAltitude()
        {
            var frame = new Frame { Mouse = new Vector3(20, 0, 40) };
            var drawer = new FrameOrderDrawer(frame);
            // Holding the right button starts an order; no order comes back while it is held.
            Input.SetKey(KeyCode.Mouse1, true);
            Assert.Null(drawer.CheckForOrder(null, 100, Vector3.zero));
            FrameDriver.Frame();
            // Clearing what the first call drew makes the point count below cover only the dragged
            // state.
            _real.Current.Reset();

            // Dragged 50 along (0.6, 0, 0.8): 45 past the 5 dead zone over 100 gives 0.45 of 100 + 50.
            frame.Mouse = new Vector3(50, 0, 80);
            Assert.Null(drawer.CheckForOrder(null, 100, Vector3.zero));
            _real.AfterLateUpdate();
            // Fan of 22 lines, the altitude line and a two-line cross.
            Assert.Equal(50, LineOf(_real.Current).DrawnPoints3.Count);

            Input.SetKey(KeyCode.Mouse1, false);
            // Releasing the button finishes the order: the drag start (20, 0, 40) raised to 67.5
            // and facing the drag direction (0.6, 0, 0.8), with OrderInProgress cleared.
            OrderPositionAndRotation order = drawer.CheckForOrder(null, 100, Vector3.zero);
            Assert.Equal(67.5f, order.Altitude, 3);
            Near(new Vector3(20, 67.5f, 40), order.Position);
            Near(new Vector3(20, 0, 40), order.PositionAtSeaLevel);
            Near(new Vector3(0.6f, 0, 0.8f), order.Rotation * Vector3.forward);
            Assert.Equal(67.5, order.UniversePosition.y, 3);
            Assert.Null(drawer.OrderInProgress);
            FrameDriver.Frame();

            // A ground-locked drag shorter than the dead zone keeps altitude 0 and no turn.
            frame.Mouse = new Vector3(0, 0, 0);
            Input.SetKey(KeyCode.Mouse1, true);
            // Here frame is passed as the first argument and ground locking is on.
            drawer.CheckForOrder(frame, 100, Vector3.zero, true);
            FrameDriver.Frame();
            frame.Mouse = new Vector3(3, 0, 0);
            drawer.CheckForOrder(frame, 100, Vector3.zero, true);
            Input.SetKey(KeyCode.Mouse1, false);
            order = drawer.CheckForOrder(frame, 100, Vector3.zero, true);
            Assert.Equal(0f, order.Altitude);
            Assert.Equal(Quaternion.identity, order.Rotation);
            FrameDriver.Frame();

            // Orders outside the frame's square give nothing.
            frame.Mouse = new Vector3(600, 0, 0);
            Input.SetKey(KeyCode.Mouse1, true);
            drawer.CheckForOrder(frame, 100, Vector3.zero);
            FrameDriver.Frame();
            Input.SetKey(KeyCode.Mouse1, false);
            // With a represented length of 1000, a press at x 600 falls outside the frame's
            // square, so the release yields no order.
            Assert.Null(drawer.CheckForOrder(frame, 100, Vector3.zero));
        }

        [Fact]
        public void GroupMovesAsOneOntoTheOrderAndTurnsAboutItsCentre()
        {
            var group = new GroupOrderTransformations();
            group.Add(new SimplePositionAndRotation(Vector3.zero, Quaternion.identity));
            group.Add(new SimplePositionAndRotation(new Vector3(10, 0, 0), Quaternion.identity));
            // StartCOM is the members' mean position: (0 + 10) / 2 = 5 on x.
            Near(new Vector3(5, 0, 0), group.StartCOM);

            Quaternion east = Quaternion.Euler(0, 90, 0);
            // Each member keeps its offset from the centre, turned by the order: under a 90-degree
            // yaw, (-5, 0, 0) and (5, 0, 0) become (0, 0, 5) and (0, 0, -5), added to (100, 0,
            // 100). The inputs stay where they were.
            group.DoTransform(new Vector3(100, 0, 100), east);
            Near(new Vector3(100, 0, 105), group.PRsOut[0].Position);
            Near(new Vector3(100, 0, 95), group.PRsOut[1].Position);
            Assert.Equal(east, group.PRsOut[1].Rotation);
            Near(new Vector3(10, 0, 0), group.PRsIn[1].Position);
        }

        [Fact]
        public void RepeatedOrdersHold_CrossesKeepTheirWidth_AndLineButtonsSpanTheLineAndAnswerOnSails()
        {
            var group = new GroupOrderTransformations();
            group.Add(new SimplePositionAndRotation(Vector3.zero, Quaternion.identity));
            group.DoTransform(new Vector3(10, 0, 0), Quaternion.identity);
            // A second identical order leaves the output at (10, 0, 0) rather than moving it
            // again.
            group.DoTransform(new Vector3(10, 0, 0), Quaternion.identity);
            Near(new Vector3(10, 0, 0), group.PRsOut[0].Position);

            var drawer = new SymbolDrawer(u => u.ToSingle(), null, null);
            drawer.AddCross(Vector3.zero, 4, Color.red, 7);
            SymbolRequest clickable = drawer.AddLine(new Vector3(0.5f, 0, 0.5f), new Vector3(100.5f, 0, 0.5f), Color.white, 2);
            clickable.ButtonPressedCallback = () => { };
            drawer.Render();
            _real.AfterLateUpdate();
            // The cross keeps width 7 on both segments, and the line has width 2.
            Assert.Equal(new[] { 7f, 7f, 2f }, LineOf(_real.Current).DrawnWidths);
            // The line spans GUI x 960.5 to 1060.5 at y 539.5; truncating to 960 and 539 and
            // padding by 2 gives (958, 537), with width 100 + 4 and height 0 + 4.
            Assert.Equal(new Rect(958, 537, 104, 4), clickable.GUIRect);

            int pressed = 0;
            // SAILS runs from GUI x 759.5 to 769.5 at y 539.5, so (765, 539) lies on it; after
            // Update its button takes the click.
            _real.SAILS.Line(new Vector3(-200.5f, 0, 0.5f), new Vector3(-190.5f, 0, 0.5f), Color.white);
            _real.SAILS.AddUiFeedbackForTheLastPlot(new VectorLineWrapperUiInstruction { OnButtonPress = () => pressed++ }, null);
            _real.Update(null);
            GUI.ClickAt(new Vector2(765, 539));
            GuiFrame(new Vector2(765, 539), () => _real.OnGuiEntry(new TipDisplay()));
            Assert.Equal(1, pressed);
        }
    }
}
