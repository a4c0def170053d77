using System;
using System.Collections.Generic;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Cameras;
using SeltaVel.Core.Geometry;
using Vectrosity;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
    /// <summary>
    /// Collects discrete segments (two points, one colour and one width each) for one VectorLine.
    /// Render hands them to the line and draws it; Reset empties the collection. A screen-space
    /// wrapper keeps 2D screen points (y up) and projects game points through the camera; a 3D
    /// wrapper keeps game points. A "plot" is everything drawn since the last call that registered
    /// a new request; the UI feedback calls turn the last plot into a clickable area, which the
    /// GUI pass after the next Render shows as a button.
    /// </summary>
    public class VectorLineWrapper : IVectorLineWrapper
    {
        private readonly ICamTrans _camTrans;
        private readonly VectorLine _line;
        private readonly bool _screenSpace2D;

        private readonly List<Vector3> _points3 = new List<Vector3>();
        private readonly List<Vector2> _points2 = new List<Vector2>();
        private readonly List<Color32> _colors = new List<Color32>();
        private readonly List<float> _widths = new List<float>();
        private int _lastPlotStart;

        private readonly List<IUiInstruction> _instructions = new List<IUiInstruction>();
        private readonly List<IUiInstructionForShape> _shapes = new List<IUiInstructionForShape>();
        private readonly List<IUiInstruction> _shownInstructions = new List<IUiInstruction>();
        private readonly List<IUiInstructionForShape> _shownShapes = new List<IUiInstructionForShape>();

        public VectorLineWrapper(ICamTrans camTrans, VectorLine line, bool screenSpace2D)
        {
            _camTrans = camTrans;
            _line = line;
            _screenSpace2D = screenSpace2D;
        }

        private int PointCount => _screenSpace2D ? _points2.Count : _points3.Count;

        private void Begin(bool registerAsANewRequest = true)
        {
            if (registerAsANewRequest)
                _lastPlotStart = PointCount;
        }

        private void Seg(Vector3 gp1, Vector3 gp2, Color color, float width)
        {
            if (_screenSpace2D)
            {
                // Game points go onto the screen line as screen points (y up); a
                // segment with an end behind the camera is left out.
                Vector2 sp1 = _camTrans.GameToScreen(gp1, out bool okay1, false);
                Vector2 sp2 = _camTrans.GameToScreen(gp2, out bool okay2, false);
                if (okay1 && okay2)
                    Seg(sp1, sp2, color, width);
                return;
            }
            _points3.Add(gp1);
            _points3.Add(gp2);
            _colors.Add(color);
            _widths.Add(width);
        }

        private void Seg(Vector2 sp1, Vector2 sp2, Color color, float width)
        {
            if (!_screenSpace2D)
            {
                Seg((Vector3)sp1, (Vector3)sp2, color, width);
                return;
            }
            _points2.Add(sp1);
            _points2.Add(sp2);
            _colors.Add(color);
            _widths.Add(width);
        }

        /// <summary>
        /// Joins consecutive corners; closed also joins the last back to the first.
        /// </summary>
        private void Poly(IList<Vector3> corners, bool closed, Color color, float width)
        {
            for (int i = 1; i < corners.Count; i++)
                Seg(corners[i - 1], corners[i], color, width);
            if (closed && corners.Count > 2)
                Seg(corners[corners.Count - 1], corners[0], color, width);
        }

        /// <summary>
        /// The square of side size centred on p, in the plane of axisA and axisB.
        /// </summary>
        private void SquareIn(Vector3 p, Vector3 axisA, Vector3 axisB, float size, Color color, float width)
        {
            Vector3 a = axisA * (size / 2f), b = axisB * (size / 2f);
            Poly(new[] { p - a - b, p + a - b, p + a + b, p - a + b }, true, color, width);
        }

        /// <summary>
        /// Two barbs from the tip p back along arrowOrientation's forward, 30 degrees either side.
        /// </summary>
        private void Head(Vector3 p, Quaternion arrowOrientation, float arrowLength, Color color, float width)
        {
            Seg(p, p + arrowOrientation * (Quaternion.Euler(0f, 30f, 0f) * Vector3.back) * arrowLength, color, width);
            Seg(p, p + arrowOrientation * (Quaternion.Euler(0f, -30f, 0f) * Vector3.back) * arrowLength, color, width);
        }

        private void ArrowSegs(Vector3 p1, Vector3 p2, Color color, float width, float arrowTipLength)
        {
            Seg(p1, p2, color, width);
            if (p2 != p1)
                Head(p2, Quaternion.LookRotation(p2 - p1), arrowTipLength, color, width);
        }

        /// <summary>
        /// The 12 edges of a box given by its 8 corners: bottom face, top face (same order), then
        /// the uprights.
        /// </summary>
        private void BoxEdges(Vector3[] bottom, Vector3[] top, Color color, float width)
        {
            Poly(bottom, true, color, width);
            Poly(top, true, color, width);
            for (int i = 0; i < 4; i++)
                Seg(bottom[i], top[i], color, width);
        }

        private void BoxEdges(Vector3 gp, Quaternion r, Vector3 m, Vector3 M, Color color, float width)
        {
            Func<float, float, float, Vector3> c = (x, y, z) => gp + r * new Vector3(x, y, z);
            BoxEdges(new[] { c(m.x, m.y, m.z), c(M.x, m.y, m.z), c(M.x, m.y, M.z), c(m.x, m.y, M.z) },
                new[] { c(m.x, M.y, m.z), c(M.x, M.y, m.z), c(M.x, M.y, M.z), c(m.x, M.y, M.z) }, color, width);
        }

        private static Vector3[] Bottom(IBoundingBox box) => new[] { box.GlobalBackBottomLeft, box.GlobalBackBottomRight, box.GlobalFrontBottomRight, box.GlobalFrontBottomLeft };

        private static Vector3[] Top(IBoundingBox box) => new[] { box.GlobalBackTopLeft, box.GlobalBackTopRight, box.GlobalFrontTopRight, box.GlobalFrontTopLeft };

        public void Line(Vector2 sp1, Vector2 sp2, Color color, float width = 2f, bool registerAsANewRequest = true)
        {
            Begin(registerAsANewRequest);
            Seg(sp1, sp2, color, width);
        }

        public void Line(Vector3 gp1, Vector3 gp2, Color color, float width = 2f, bool registerAsANewRequest = true)
        {
            Begin(registerAsANewRequest);
            Seg(gp1, gp2, color, width);
        }

        /// <summary>
        /// Dashes of dashLength with gaps of spaceToDash, the pattern shifted along the line by
        /// offset; returns the number of dashes drawn (whole or cut at the ends).
        /// </summary>
        public int MovingDashedLine(Vector3 gp1, Vector3 gp2, Color color, float width, float dashLength, float spaceToDash, float offset)
        {
            Begin();
            float length = (gp2 - gp1).magnitude;
            float period = dashLength + spaceToDash;
            if (period <= 0f || length <= 0f)
                return 0;
            Vector3 dir = (gp2 - gp1) / length;
            int dashes = 0;
            for (float s = offset % period - period; s < length; s += period)
            {
                float a = Mathf.Max(0f, s), b = Mathf.Min(length, s + dashLength);
                if (b <= a)
                    continue;
                Seg(gp1 + dir * a, gp1 + dir * b, color, width);
                dashes++;
            }
            return dashes;
        }

        /// <summary>
        /// Arms of half-length scalar along the rotation's right and forward, so the cross lies
        /// across the rotation's up.
        /// </summary>
        public void Cross(Vector3 gp, Quaternion rotation, float scalar, Color color, float width)
        {
            Begin();
            Seg(gp - rotation * Vector3.right * scalar, gp + rotation * Vector3.right * scalar, color, width);
            Seg(gp - rotation * Vector3.forward * scalar, gp + rotation * Vector3.forward * scalar, color, width);
        }

        public void AddUiFeedbackForTheLastPlot(IUiInstruction instruction, Vector3? gpOfCentre)
        {
            if (PointCount <= _lastPlotStart)
                return;
            instruction.uiRect = _screenSpace2D ? ScreenPointsToGuiRect(_lastPlotStart, PointCount) : _camTrans.CalculateGUIRectProper(_points3, _lastPlotStart, PointCount);
            if (gpOfCentre.HasValue)
            {
                Vector2 centre = _camTrans.GameToScreen(gpOfCentre.Value, out bool okay, true);
                if (okay)
                    instruction.centralPosition = centre;
            }
            _instructions.Add(instruction);
        }

        public void AddUiFeedbackForTheLastPlot(string tooltipString, Action fnOnMouseOver, Action fnOnPress, Action fnOnPressRightClick, IToolTip tip, Vector3? gpOfCentre)
        {
            AddUiFeedbackForTheLastPlot(new VectorLineWrapperUiInstruction
            {
                tooltipString = tooltipString,
                OnMouseOver = fnOnMouseOver,
                OnButtonPress = fnOnPress,
                OnButtonPressRightClick = fnOnPressRightClick,
                Tooltip = tip
            }, gpOfCentre);
        }

        /// <summary>
        /// GUI rect (top-left origin) around screen points [start, stop), 2 pixels of padding a side.
        /// </summary>
        private Rect ScreenPointsToGuiRect(int start, int stop)
        {
            float xMin = float.MaxValue, xMax = float.MinValue, yMin = float.MaxValue, yMax = float.MinValue;
            for (int i = start; i < stop; i++)
            {
                float y = Screen.height - _points2[i].y;
                xMin = Mathf.Min(xMin, _points2[i].x);
                xMax = Mathf.Max(xMax, _points2[i].x);
                yMin = Mathf.Min(yMin, y);
                yMax = Mathf.Max(yMax, y);
            }
            return new Rect(xMin - 2, yMin - 2, xMax - xMin + 4, yMax - yMin + 4);
        }

        public void AddUiFeedbackForShape(IUiInstructionForShape instruction)
        {
            _shapes.Add(instruction);
        }

        /// <summary>
        /// A 60-degree wedge about r's forward, radius size, its arc in 4 pieces.
        /// </summary>
        public void SectorMarker(Vector3 gp, Quaternion r, float size, Color color, int width)
        {
            Begin();
            var arc = new List<Vector3> { gp };
            for (int angle = -30; angle <= 30; angle += 15)
                arc.Add(gp + r * (Quaternion.Euler(0f, angle, 0f) * Vector3.forward) * size);
            Poly(arc, true, color, width);
        }

        public void Circle(Vector3 gp, float radius, Color color, Vector3 up, float width = 2f, int circleSegments = 20)
        {
            Begin();
            Quaternion r = Quaternion.FromToRotation(Vector3.up, up);
            var corners = new Vector3[circleSegments];
            for (int i = 0; i < circleSegments; i++)
                corners[i] = gp + r * (Quaternion.Euler(0f, 360f * i / circleSegments, 0f) * Vector3.forward) * radius;
            Poly(corners, true, color, width);
        }

        public void ArrowHead(Vector3 p, Quaternion arrowOrientation, float arrowLength, Color color, float width)
        {
            Begin();
            Head(p, arrowOrientation, arrowLength, color, width);
        }

        public void SplineCurve(Vector3[] positions, Color color, int width = 1)
        {
            Begin();
            Poly(positions, false, color, width);
        }

        /// <summary>
        /// Segment i takes fnColor of its start's fraction along the curve (i / (n - 1)) as its
        /// alpha factor.
        /// </summary>
        public void SplineCurve(Vector3[] positions, Color color, Func<float, float> fnColor, int width = 1)
        {
            Begin();
            for (int i = 1; i < positions.Length; i++)
            {
                Color c = color;
                c.a *= fnColor((i - 1f) / (positions.Length - 1f));
                Seg(positions[i - 1], positions[i], c, width);
            }
        }

        /// <summary>
        /// A square of side size in r's right/forward plane with a plus through its middle.
        /// </summary>
        public void PlusBox(Vector3 gp, Quaternion r, float size, Color color, int width = 1)
        {
            Begin();
            Vector3 right = r * Vector3.right, forward = r * Vector3.forward;
            SquareIn(gp, right, forward, size, color, width);
            Seg(gp - right * (size / 2f), gp + right * (size / 2f), color, width);
            Seg(gp - forward * (size / 2f), gp + forward * (size / 2f), color, width);
        }

        /// <summary>
        /// The box's bottom face.
        /// </summary>
        public void Square(IBoundingBox box, Color color, float width)
        {
            Begin();
            Poly(Bottom(box), true, color, width);
        }

        /// <summary>
        /// A level square of side size centred on p.
        /// </summary>
        public void Square(Vector3 p, float size, Color color, float width)
        {
            Begin();
            SquareIn(p, Vector3.right, Vector3.forward, size, color, width);
        }

        public void Square(Vector3 p, Quaternion rotationOfUpDownLeftRightSquare, float size, Color color, float width)
        {
            Begin();
            SquareIn(p, rotationOfUpDownLeftRightSquare * Vector3.right, rotationOfUpDownLeftRightSquare * Vector3.up, size, color, width);
        }

        public void Box(IBoundingBox box, Color color, float width)
        {
            Begin();
            BoxEdges(Bottom(box), Top(box), color, width);
        }

        /// <summary>
        /// At each of the 8 corners, cornerSize along each edge that meets it (at most half the
        /// edge).
        /// </summary>
        public void BoxCorners(IBoundingBox box, Color color, float width, float cornerSize = 10f)
        {
            Begin();
            Vector3[] bottom = Bottom(box), top = Top(box);
            void Brackets(Vector3[] own, Vector3[] other, int i)
            {
                foreach (Vector3 next in new[] { own[(i + 1) % 4], own[(i + 3) % 4], other[i] })
                    Seg(own[i], own[i] + (next - own[i]).normalized * Mathf.Min(cornerSize, (next - own[i]).magnitude / 2f), color, width);
            }
            for (int i = 0; i < 4; i++)
            {
                Brackets(bottom, top, i);
                Brackets(top, bottom, i);
            }
        }

        /// <summary>
        /// Two opposed arrows of length 2s along r's right, one s/4 above p and one s/4 below.
        /// </summary>
        public void TradeButton(Vector3 p, Quaternion r, float s, Color color, int width)
        {
            Begin();
            Vector3 right = r * Vector3.right * s, up = r * Vector3.forward * (s / 4f);
            ArrowSegs(p + up - right, p + up + right, color, width, s / 2f);
            ArrowSegs(p - up + right, p - up - right, color, width, s / 2f);
        }

        /// <summary>
        /// Each pair of lines is one stroke on the paper: (x, y) lands at
        /// paperPosition + paperOrientation * (x, y, 0) * size.
        /// </summary>
        public void Letter(Vector2[] lines, Vector3 paperPosition, Quaternion paperOrientation, float size, Color color, int width)
        {
            Begin();
            for (int i = 1; i < lines.Length; i += 2)
                Seg(paperPosition + paperOrientation * ((Vector3)lines[i - 1] * size), paperPosition + paperOrientation * ((Vector3)lines[i] * size), color, width);
        }

        /// <summary>
        /// A vertical stroke of length width through gp.
        /// </summary>
        public void Point(Vector3 gp, Color color, float width = 2f)
        {
            Begin();
            Seg(gp - Vector3.up * (width / 2f), gp + Vector3.up * (width / 2f), color, width);
        }

        public void TargetBox(Vector3 position)
        {
            TargetBox(position, Quaternion.identity, Color.red);
        }

        /// <summary>
        /// The corners of a square of side 2a in the rotation's right/up plane, each drawn as two
        /// strokes a/3 long.
        /// </summary>
        public void TargetBox(Vector3 position, Quaternion rotation, Color color, float a = 10f)
        {
            Begin();
            Vector3 right = rotation * Vector3.right * a, up = rotation * Vector3.up * a;
            foreach (float sx in new[] { -1f, 1f })
            foreach (float sy in new[] { -1f, 1f })
            {
                Vector3 corner = position + right * sx + up * sy;
                Seg(corner, corner - right * (sx / 3f), color, 2f);
                Seg(corner, corner - up * (sy / 3f), color, 2f);
            }
        }

        /// <summary>
        /// A stem of length s up r's up from p, topped by a square head of side s/2 facing r's
        /// forward.
        /// </summary>
        public void Pin(Vector3 p, Quaternion r, float s, Color color, int width)
        {
            Begin();
            Vector3 top = p + r * Vector3.up * s;
            Seg(p, top, color, width);
            SquareIn(top + r * Vector3.up * (s / 4f), r * Vector3.right, r * Vector3.up, s / 2f, color, width);
        }

        /// <summary>
        /// Joins the points in order, keeping segment i only when i is a multiple of dashMod.
        /// </summary>
        public void Data(Vector3[] points, Color color, int dashMod = 1, int width = 1)
        {
            Begin();
            for (int i = 1; i < points.Length; i++)
                if ((i - 1) % dashMod == 0)
                    Seg(points[i - 1], points[i], color, width);
        }

        public void Arrow(Vector3 p1, Vector3 p2, Color color, float width, bool registerAsANewRequest = true, float arrowTipLength = 2f)
        {
            Begin(registerAsANewRequest);
            ArrowSegs(p1, p2, color, width, arrowTipLength);
        }

        /// <summary>
        /// Screen arrow with 10-pixel barbs at 30 degrees either side of the shaft.
        /// </summary>
        public void Arrow(Vector2 p1, Vector2 p2, Color color, float width)
        {
            Begin();
            Seg(p1, p2, color, width);
            if (p2 == p1)
                return;
            Vector2 back = (p1 - p2).normalized * 10f;
            Vector2 side = new Vector2(-back.y, back.x);
            float cos = Mathf.Cos(30f * Mathf.Deg2Rad), sin = Mathf.Sin(30f * Mathf.Deg2Rad);
            Seg(p2, p2 + back * cos + side * sin, color, width);
            Seg(p2, p2 + back * cos - side * sin, color, width);
        }

        /// <summary>
        /// A horizontal bar facing the camera: an outline s*scaleLength long and h*scale high
        /// centred on position in outerColor, the fill line across fillFraction of it in innerColor
        /// (line width h*scale*fillLineWidthFactor), and a tick at the procurement fraction.
        /// Returns the bar's height.
        /// </summary>
        public float AddBar(Vector3 position, float s, float h, float fillFraction, Color innerColor, Color outerColor, float procurement, float scale = 5f, float scaleLength = 5f, float fillLineWidthFactor = 1f)
        {
            Quaternion face = Quaternion.LookRotation(_camTrans.Forward);
            return Bar(position, face * Vector3.right, face * Vector3.up, s * scaleLength, h * scale, fillFraction, innerColor, outerColor, procurement, fillLineWidthFactor);
        }

        /// <summary>
        /// As AddBar, standing upright: it fills from the bottom.
        /// </summary>
        public float AddBarVert(Vector3 position, float s, float h, float fillFraction, Color innerColor, Color outerColor, float procurement, float scale = 5f, float scaleLength = 5f, float fillLineWidthFactor = 1f)
        {
            Quaternion face = Quaternion.LookRotation(_camTrans.Forward);
            return Bar(position, face * Vector3.up, -(face * Vector3.right), s * scaleLength, h * scale, fillFraction, innerColor, outerColor, procurement, fillLineWidthFactor);
        }

        private float Bar(Vector3 centre, Vector3 along, Vector3 across, float length, float thickness, float fillFraction, Color innerColor, Color outerColor, float procurement, float fillLineWidthFactor)
        {
            Begin();
            Vector3 start = centre - along * (length / 2f);
            Vector3 half = across * (thickness / 2f);
            Poly(new[] { start - half, start + along * length - half, start + along * length + half, start + half }, true, outerColor, 1f);
            Seg(start, start + along * (length * Mathf.Clamp01(fillFraction)), innerColor, thickness * fillLineWidthFactor);
            Vector3 tick = start + along * (length * Mathf.Clamp01(procurement));
            Seg(tick - half, tick + half, outerColor, 1f);
            return thickness;
        }

        /// <summary>
        /// A stick from position down to groundLevel, with a level cross of half-size size at its
        /// foot.
        /// </summary>
        public void AltitudeStick(Vector3 position, Color color, float width, float size = 2f, float groundLevel = 0f)
        {
            Begin();
            var foot = new Vector3(position.x, groundLevel, position.z);
            Seg(position, foot, color, width);
            Seg(foot - Vector3.right * size, foot + Vector3.right * size, color, width);
            Seg(foot - Vector3.forward * size, foot + Vector3.forward * size, color, width);
        }

        public void AddHealthBar(Vector3 p, float s, float fillFraction, Color innerColor, Color outerColor)
        {
            AddBar(p, s, 1f, fillFraction, innerColor, outerColor, fillFraction);
        }

        /// <summary>
        /// A line from the current position to the order, and an arrow of length 10 from the order
        /// along its heading.
        /// </summary>
        public void Order(Vector3 orderPosition, Quaternion orderRotation, Vector3 currentPosition, Color color, float width)
        {
            Begin();
            Seg(currentPosition, orderPosition, color, width);
            ArrowSegs(orderPosition, orderPosition + orderRotation * Vector3.forward * 10f, color, width, 2f);
        }

        public void BoundingBox(Vector3 gp, Quaternion r, Vector3 mSize, Vector3 MSize, Color color, float width)
        {
            Begin();
            BoxEdges(gp, r, mSize, MSize, color, width);
        }

        public void BoundingBox(IBoundingBox box, Color color, float width)
        {
            Box(box, color, width);
        }

        public void BoundingBox(Vector3 m, Vector3 M, Color color, float width)
        {
            Begin();
            BoxEdges(Vector3.zero, Quaternion.identity, m, M, color, width);
        }

        /// <summary>
        /// The mesh's triangle edges in white, width 1; a zero localScale stands for no scaling.
        /// </summary>
        public void DrawMesh(ISafeMesh mesh, Vector3 globalPosition, Quaternion globalRotation, Vector3 localScale = new Vector3())
        {
            Begin();
            if (localScale == Vector3.zero)
                localScale = Vector3.one;
            List<Vector3> v = mesh.vertices;
            List<int> t = mesh.triangles;
            for (int i = 0; i + 2 < t.Count; i += 3)
            {
                var corners = new Vector3[3];
                for (int k = 0; k < 3; k++)
                    corners[k] = globalPosition + globalRotation * Vector3.Scale(v[t[i + k]], localScale);
                Poly(corners, true, Color.white, 1f);
            }
        }

        /// <summary>
        /// Arrows from pos + up*index: along current in color, along ideal at half alpha.
        /// </summary>
        public void RotationArrows(Vector3 pos, Vector3 current, Vector3 ideal, Color color, int width, float index)
        {
            Begin();
            Vector3 origin = pos + Vector3.up * index;
            ArrowSegs(origin, origin + current, color, width, 2f);
            Color faded = color;
            faded.a *= 0.5f;
            ArrowSegs(origin, origin + ideal, faded, width, 2f);
        }

        /// <summary>
        /// One button per area shown with the last Render; a click goes to LeftClick (mouse button
        /// 0) or RightClick, and the mouse over an area calls OnMouseHover. Shapes under the mouse
        /// show their tip.
        /// </summary>
        public void OnGuiEntry(ITipDisplay tipDisplay)
        {
            Vector2 mouse = Event.current.mousePosition;
            foreach (IUiInstruction instruction in _shownInstructions)
            {
                SO_VectorLines styles = R_VectorLines.SO_VectorLines.Get();
                GUIStyle style = styles.STYLE_UiButton;
                if (instruction.HighlightColor != null)
                {
                    style = styles.Style_UiButtonHighlight;
                    GUI.backgroundColor = instruction.HighlightColor.Value;
                }
                if (GUI.Button(instruction.uiRect, new GUIContent("", instruction.tooltipString), style))
                {
                    if (Event.current.button == 0)
                        instruction.LeftClick();
                    else
                        instruction.RightClick();
                }
                GUI.backgroundColor = Color.white;
                if (instruction.uiRect.Contains(mouse))
                    instruction.OnMouseHover(tipDisplay);
            }
            foreach (IUiInstructionForShape shape in _shownShapes)
                if (shape.CompareMousePosition(mouse))
                    shape.DisplayTip();
        }

        /// <summary>
        /// Puts the segments on the line and draws it (Draw3D when threeD); the feedback areas
        /// collected with them become the ones the GUI shows.
        /// </summary>
        public void Render(bool threeD = false)
        {
            _line.active = true;
            if (_screenSpace2D)
            {
                _line.points2.Clear();
                _line.points2.AddRange(_points2);
            }
            else
            {
                _line.points3.Clear();
                _line.points3.AddRange(_points3);
            }
            _line.SetColors(_colors);
            _line.SetWidths(_widths);
            if (threeD)
                _line.Draw3D();
            else
                _line.Draw();
            _shownInstructions.Clear();
            _shownInstructions.AddRange(_instructions);
            _shownShapes.Clear();
            _shownShapes.AddRange(_shapes);
        }

        public void Reset(bool deactivateLine = false)
        {
            _points3.Clear();
            _points2.Clear();
            _colors.Clear();
            _widths.Clear();
            _lastPlotStart = 0;
            _instructions.Clear();
            _shapes.Clear();
            if (deactivateLine)
                _line.active = false;
        }
    }
}
