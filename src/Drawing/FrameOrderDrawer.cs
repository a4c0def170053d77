/*
 * Turns a press, drag and release of one mouse button over a reference frame into a placed order.
 * CheckForOrder is meant to run once per frame: the press records an anchor point at sea level,
 * each held frame rebuilds the order from the drag and draws its gizmo, and the release hands the
 * finished order back once. The drag direction sets the yaw and the drag length sets the altitude.
 * The anchor, the current mouse point, the cached order and the error text are kept in fields
 * between calls, so GUI_DrawOrderText and DisplayErrorMessage read whatever the latest
 * CheckForOrder left behind.
 */
using System.Linq;
using SeltaVel.Core.Constants;
using SeltaVel.Core.Help;
using SeltaVel.Core.Frames;
using SeltaVel.Core.ResourceAccess;
using SeltaVel.Core.Types;
using SeltaVel.Core.Unity;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
  public class FrameOrderDrawer
  {
    /// <summary>
    /// Frame used for every conversion. Only a non-null frame passed to CheckForOrder replaces it,
    /// so the constructor's frame stays in use until then.
    /// </summary>
    private IReferenceFrame _frame;
    private Vector3 _orderPositionInFrame = Vector3.zero;
    private Vector3 _mousePositionNowInFrame = Vector3.zero;
    private bool _configuringOrder;
    private bool _groundLocked;
    /// <summary>
    /// Altitude ceiling for the drag, set by CheckForOrder to the caller's value plus 50.
    /// </summary>
    private float _maxAltitude = 0.0f;
    private OrderPositionAndRotation _cachedOrder = null;
    /// <summary>
    /// Cleared at the start of every CheckForOrder, so DisplayErrorMessage has to be called after
    /// it in the same frame for the error to reach GUI_DrawOrderText.
    /// </summary>
    private string _errorString = "";
    private string _extraText = "";
    public KeyCode ButtonUsed = KeyCode.Mouse1;
    public float CrossSizeInWorld = 5f;
    /// <summary>
    /// Drag length in world units, beyond MinDistInWorld, that maps to the full altitude; it is
    /// also the radius of the drawn arc.
    /// </summary>
    public float AltSetterSizeInWorld = 100f;
    /// <summary>
    /// Drags no longer than this keep identity rotation and zero altitude.
    /// </summary>
    public float MinDistInWorld = 5f;

    public OrderPositionAndRotation OrderInProgress => this._cachedOrder;

    public bool ShiftAddsAdditionalWaypoint { get; set; } = true;

    public FrameOrderDrawer(IReferenceFrame fallbackFrame) => this._frame = fallbackFrame;

    public OrderPositionAndRotation CheckForOrder(
      IReferenceFrame frame,
      float maxAltitude,
      Vector3 lastPosition,
      bool groundLocked = false)
    {
      if (frame != null)
        this._frame = frame;
      this._groundLocked = groundLocked;
      this._maxAltitude = maxAltitude + 50f;
      this._errorString = "";
      Vector3 pressPositionInFrame;
      // A press starts configuring only if the mouse ray hits sea level in the frame; otherwise
      // the hold and release branches do nothing.
      if (Input.GetKeyDown(this.ButtonUsed) && this._frame.MousePositionAtSeaLevelInFrame(out pressPositionInFrame))
      {
        this._orderPositionInFrame = pressPositionInFrame;
        this._mousePositionNowInFrame = pressPositionInFrame;
        this._configuringOrder = true;
        this._cachedOrder = null;
      }
      if (Input.GetKey(this.ButtonUsed) && this._configuringOrder)
      {
        Vector3 frameMousePos;
        // If the mouse point cannot be read this frame, the previous point is kept.
        if (this._frame.MousePositionAtSeaLevelInFrame(out frameMousePos))
          this._mousePositionNowInFrame = frameMousePos;
        // Rebuilt on every held frame from the anchor and the latest mouse point. It is null when
        // the anchor lies outside the frame's square, and drawing then does nothing.
        this._cachedOrder = this.CreateOrder(lastPosition);
        FrameOrderDrawer.DrawOrderInWorld(this._cachedOrder, this._frame, this._maxAltitude, this.AltSetterSizeInWorld, this.CrossSizeInWorld);
      }
      // The release returns the last order built while the button was held, which may be null, and
      // clears the cache so GetPositionOfOrder reports false afterward.
      if (Input.GetKeyUp(this.ButtonUsed) && this._configuringOrder)
      {
        this._configuringOrder = false;
        OrderPositionAndRotation cachedOrder = this._cachedOrder;
        this._cachedOrder = null;
        return cachedOrder;
      }
      // Null on every frame that is not the release of an order in progress.
      return null;
    }

    public bool GetPositionOfOrder(out OrderPositionAndRotation position)
    {
      if (this._cachedOrder != null)
      {
        position = this._cachedOrder;
        return true;
      }
      position = null;
      return false;
    }

    /// <summary>
    /// Builds the order at the anchor, not at the current mouse point; the mouse only steers
    /// rotation and altitude.
    /// </summary>
    private OrderPositionAndRotation CreateOrder(Vector3 currentPosition)
    {
      Quaternion rotation = FrameOrderDrawer.GetRotation(this._orderPositionInFrame, this._mousePositionNowInFrame, this.MinDistInWorld);
      float altitude = this._groundLocked ? 0.0f : FrameOrderDrawer.GetAltitude(this._orderPositionInFrame, this._mousePositionNowInFrame, this._maxAltitude, this.MinDistInWorld, this.AltSetterSizeInWorld);
      Vector3 localPoint = this._orderPositionInFrame;
      Vector3 point;
      // localPoint is passed by ref and may be changed by the frame. Its result becomes Position
      // and the out point becomes PositionAtSeaLevel.
      this._frame.ChangeAltitudeOfFramePoint(ref localPoint, altitude, out point);
      OrderPositionAndRotation p = new OrderPositionAndRotation(localPoint, rotation, point, altitude, this._frame.FramePositionToUniversePosition(localPoint), this._frame.FramePositionToUniversePosition(point));
      // Returns null unless the point lies strictly inside the square of side RepresentedLength
      // centred on the frame origin in x and z. For a length of 1000 that means -500 < x < 500 and
      // -500 < z < 500.
      return (double) localPoint.x < (double) this._frame.RepresentedLength / 2.0 && (double) localPoint.x > -(double) this._frame.RepresentedLength / 2.0 && (double) localPoint.z < (double) this._frame.RepresentedLength / 2.0 && (double) localPoint.z > -(double) this._frame.RepresentedLength / 2.0 ? p : null;
    }

    private static float GetAltitude(
      Vector3 orderStart,
      Vector3 orderNow,
      float maxAltitude,
      float minDistanceInWorld,
      float altSetterSizeInWorld)
    {
      // Example with a minimum distance of 5, a setter size of 100 and a maxAltitude of 250: a
      // drag of 55 gives t = 0.5 and an altitude of 125, and any drag of 105 or more gives 250.
      float magnitude = (orderNow - orderStart).magnitude;
      float altitude = 0.0f;
      if ((double) magnitude > (double) minDistanceInWorld)
      {
        float t = Mathf.Clamp01((magnitude - minDistanceInWorld) / altSetterSizeInWorld);
        altitude = maxAltitude * t;
      }
      return altitude;
    }

    /// <summary>
    /// Yaw only: the drag vector is flattened onto the horizontal plane before LookRotation.
    /// </summary>
    private static Quaternion GetRotation(
      Vector3 orderStart,
      Vector3 orderNow,
      float minDistanceInWorld) => (double) Vector3.Distance(orderNow, orderStart) > (double) minDistanceInWorld ? Quaternion.LookRotation(new Vector3(orderNow.x - orderStart.x, 0.0f, orderNow.z - orderStart.z).normalized, Vector3.up) : Quaternion.identity;

    /// <summary>
    /// Draws on the frame a cyan fan of radius altSetterSizeInWorld ahead of the order, a cyan line
    /// whose length shows the altitude fraction, and a green cross at the order position.
    /// </summary>
    private static void DrawOrderInWorld(
      OrderPositionAndRotation order,
      IReferenceFrame frame,
      float maxAltitude,
      float altSetterSizeInWorld,
      float crossSizeInWorld)
    {
      if (order == null)
        return;
      IVectorLineWrapper current = VectorLines.i.Current;
      Vector3 p0 = order.PositionAtSeaLevel + Quaternion.Euler(0.0f, -20f, 0.0f) * (order.Rotation * (Vector3.forward * altSetterSizeInWorld));
      // p0 starts at -20 degrees and each step moves 2 degrees, so the arc ends at 19 degrees
      // after 20 segments.
      for (int angle = -19; angle < 20; angle += 2)
      {
        Vector3 p1 = order.PositionAtSeaLevel + Quaternion.Euler(0.0f, (float) angle, 0.0f) * (order.Rotation * (Vector3.forward * altSetterSizeInWorld));
        Vector3 point0 = frame.GameToGameOnFrame_Position(p0);
        Vector3 point1 = frame.GameToGameOnFrame_Position(p1);
        current.Line(point0, point1, Color.cyan, 2f, true);
        p0 = p1;
        // The first and last steps also draw a spoke from the foot point to the arc, which closes
        // the fan shape.
        if (angle == -19 || angle == 19)
          current.Line(frame.GameToGameOnFrame_Position(order.PositionAtSeaLevel), frame.GameToGameOnFrame_Position(p1), Color.cyan, 2f, true);
      }
      Vector3 footOnFrame = frame.GameToGameOnFrame_Position(order.PositionAtSeaLevel);
      // The line's length is altSetterSizeInWorld times Position.y over maxAltitude; with
      // Position.y 125 and maxAltitude 250 on a setter of 100 it is 50. A negative height gives
      // zero length, and maxAltitude is floored at 1 before dividing.
      Vector3 altitudeTipOnFrame = frame.GameToGameOnFrame_Position(order.PositionAtSeaLevel + order.Rotation * Vector3.forward * altSetterSizeInWorld * (Mathf.Max(0.0f, order.Position.y) / Mathf.Max(1f, maxAltitude)));
      current.Line(footOnFrame, altitudeTipOnFrame, Color.cyan, 1f, true);
      // Forward is the camera's up and up is the camera's forward, so the cross lies in the screen
      // plane.
      current.Cross(frame.GameToGameOnFrame_Position(order.Position), Quaternion.LookRotation(Get.CamData.Rotation * Vector3.up, Get.CamData.Rotation * Vector3.forward), frame.GameToFrame_Scale(crossSizeInWorld), Color.green, 2f);
    }

    private string GetTextForOrder()
    {
      // Null once the button is released, which hides the label.
      if (!this._configuringOrder || this._cachedOrder == null)
        return null;
      float altitude = this._cachedOrder.Altitude;
      // Ground-locked orders give an empty string. That still passes the null check in
      // GUI_DrawOrderText, so the shift hint and the extra text can show without an altitude line.
      return this._groundLocked ? "" : "Altitude: " + Rounding.R0(altitude) + "m of " + Rounding.R0(this._maxAltitude) + "m";
    }

    /// <summary>
    /// Uses Unity's immediate-mode GUI, so it has to be called from an OnGUI pass. An error message
    /// takes priority and is drawn at the mouse. Otherwise the altitude text is drawn at the
    /// anchor's screen point, and nothing is drawn if that point is off screen.
    /// </summary>
    public void GUI_DrawOrderText()
    {
      string str;
      if (string.IsNullOrEmpty(this._errorString))
      {
        str = this.GetTextForOrder();
        if (str == null || this._cachedOrder == null)
          return;
        Vector3 point = this._frame.GameToGameOnFrame_Position(this._orderPositionInFrame);
        bool wasVisible;
        Vector2i vector2i = (Vector2i) Get.CamData.CameraTransformer.GameToScreen(point, out wasVisible, true);
        if (!wasVisible)
          return;
        // The hint is shown only while shift is not held.
        if (this.ShiftAddsAdditionalWaypoint && !OptionsListener.ShiftHeld)
          str += "\n Hold <i>shift</i> to place additional waypoint";
        if (!string.IsNullOrEmpty(this._extraText))
          str = str + "\n" + this._extraText;
        GUI.Label(new Rect((float) vector2i.x, (float) vector2i.y, 200f, 30f), str, R_UserInput.SO_OrderDrawing.Get().STYLE_MapOrderDrawerText);
      }
      else
      {
        Vector2i vector2i = (Vector2i) Mouse.MousePositionToGuiCoords_GuiOnly();
        GUI.Label(new Rect((float) vector2i.x, (float) vector2i.y, 200f, 30f), this._errorString, R_UserInput.SO_OrderDrawing.Get().STYLE_MapOrderDrawerText);
      }
    }

    /// <summary>
    /// Empty input leaves the current error as it is. Otherwise the message is kept only while the
    /// button is held or on its release frame, and a call at any other time clears it.
    /// </summary>
    public void DisplayErrorMessage(string str)
    {
      if (str == "")
        return;
      if (Input.GetKey(this.ButtonUsed) || Input.GetKeyUp(this.ButtonUsed))
        this._errorString = str;
      else
        this._errorString = "";
    }

    public void SetExtraOrderText(string extraText) => this._extraText = extraText;
  }
}
