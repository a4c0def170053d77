/*
 * Implements IVectorLineWrapper with methods that do nothing, so callers can issue drawing, UI
 * feedback, render and reset calls with no drawing backend behind them. Every void method has an
 * empty body, and each method that returns a value returns 0. VectorLines hands out instances of
 * this class through its Dummy when no camera transformer has been prepared.
 */
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Geometry;
using JetBrains.Annotations;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
	/// <summary>
	/// Holds no state, so any number of instances behave the same and calls can come in any order.
	/// </summary>
	public class VectorLineWrapperDummy
		: IVectorLineWrapper
	{
		public void RotationArrows(Vector3 pos, Vector3 current, Vector3 ideal, Color color, int width, float index)
		{
		}

		public int MovingDashedLine(Vector3 gp1, Vector3 gp2, Color color, float width, float dashLength, float spaceToDash, float offset)
		{
			// Returns 0 because nothing is queued; callers that use the result get 0 instead of
			// whatever a drawing wrapper would report.
			return 0;
		}

		public void AddUiFeedbackForTheLastPlot(IUiInstruction instruction, Vector3? gpOfCentre)
		{
		}

		public void DrawMesh(ISafeMesh mesh, Vector3 globalPosition, Quaternion globalRotation, Vector3 localScale = new Vector3())
		{
		}

		public void Arrow(Vector3 p1, Vector3 p2, Color color, float width, bool registerAsANewRequest = true, float arrowTipLength = 2f)
		{
		}

		public void Arrow(Vector2 p1, Vector2 p2, Color color, float width)
		{
		}

		/// <summary>
		/// This is the 2D segment overload that Plotter calls. Here the call is dropped, so plots
		/// drawn through an unprepared VectorLines produce no output.
		/// </summary>
		public void Line(Vector2 sp1, Vector2 sp2, Color color, float width = 2f, bool registerAsANewRequest = true)
		{
		}

		public void Line(Vector3 gp1, Vector3 gp2, Color color, float width = 2f, bool registerAsANewRequest = true)
		{
		}

		public void Cross(Vector3 gp, Quaternion rotation, float scalar, Color color, float width)
		{
		}

		/// <summary>
		/// The callbacks passed here are never stored or invoked, so hover and press actions
		/// registered through this wrapper never fire.
		/// </summary>
		public void AddUiFeedbackForTheLastPlot(string tooltipString, [CanBeNull] System.Action fnOnMouseOver, [CanBeNull] System.Action fnOnPress, [CanBeNull] System.Action fnOnPressRightClick, IToolTip tip, Vector3? gpOfCentre)
		{
		}

		public void SectorMarker(Vector3 gp, Quaternion r, float size, Color color, int width)
		{
		}

		public void Circle(Vector3 gp, float radius, Color color, Vector3 up, float width = 2f, int circleSegments = 20)
		{
		}

		public void ArrowHead(Vector3 p, Quaternion arrowOrientation, float arrowLength, Color color, float width)
		{
		}

		public void SplineCurve(Vector3[] positions, Color color, int width = 1)
		{
		}

		public void SplineCurve(Vector3[] positions, Color color, System.Func<float, float> fnColor, int width = 1)
		{
		}

		public void PlusBox(Vector3 gp, Quaternion r, float size, Color color, int width = 1)
		{
		}
			
		public void Square(IBoundingBox box, Color color, float width)
		{
		}

		public void Square(Vector3 p, float size, Color color, float width)
		{
		}

		public void Square(Vector3 p, Quaternion rotationOfUpDownLeftRightSquare, float size, Color color, float width)
		{
		}

		public void Box(IBoundingBox box, Color color, float width)
		{
		}

		public void BoxCorners(IBoundingBox box, Color color, float width, float cornerSize = 10)
		{
		}

		public void Arrow(Vector3 p1, Vector3 p2, Color color, float width, bool registerAsANewRequest = true)
		{
		}

		public void TradeButton(Vector3 p, Quaternion r, float s, Color color, int width)
		{
		}

		public void Point(Vector3 gp, Color color, float width = 2f)
		{
		}

		public void TargetBox(Vector3 position)
		{
		}

		public void TargetBox(Vector3 position, Quaternion rotation, Color color, float a = 10f)
		{
		}

		public void Pin(Vector3 p, Quaternion r, float s, Color color, int width)
		{
		}

		public void Letter(Vector2[] lines, Vector3 paperPosition, Quaternion paperOrientation, float size, Color color, int width)
		{
		}

		public void Data(Vector3[] points, Color color, int dashMod = 1, int width = 1)
		{
		}

		/// <summary>
		/// Returns 0 without drawing anything, whatever fill or scale values are given.
		/// </summary>
		public float AddBar(Vector3 position, float s, float h, float fillFraction, Color innerColor, Color outerColor, float procurement, float scale = 5, float scaleLength = 5, float fillLineWidthFactor = 1)
		{
			return 0;
		}
			
		public float AddBarVert(Vector3 position, float s, float h, float fillFraction, Color innerColor, Color outerColor, float procurement, float scale = 5, float scaleLength = 5, float fillLineWidthFactor = 1)
		{
			return 0;
		}

		public void AltitudeStick(Vector3 position, Color color, float width, float size = 2, float groundLevel = 0)
		{
		}

		public void AddHealthBar(Vector3 p, float s, float fillFraction, Color innerColor, Color outerColor)
		{
		}

		public void Order(Vector3 orderPosition, Quaternion orderRotation, Vector3 currentPosition, Color color, float width)
		{
		}
			
		public void BoundingBox(Vector3 gp, Quaternion r, Vector3 mSize, Vector3 MSize, Color color, float width)
		{
		}
			
		public void BoundingBox(IBoundingBox box, Color color, float width)
		{
		}

		public void BoundingBox(Vector3 m, Vector3 M, Color color, float width)
		{
		}

		public void AddUiFeedbackForShape(IUiInstructionForShape instruction)
		{
		}

		/// <summary>
		/// No GUI work happens here, so tooltips routed through this wrapper never appear.
		/// </summary>
		public void OnGuiEntry(ITipDisplay tipDisplay)
		{
		}

		/// <summary>
		/// Render and Reset have no queue to flush or clear here, unlike the render-then-reset
		/// cycle that Real runs on its wrappers each frame.
		/// </summary>
		public void Render(bool threeD = false)
		{
		}

		public void Reset(bool deactivateLine = false)
		{
		}
	}
}
