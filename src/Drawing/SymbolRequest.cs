/*
 * Describes one map symbol: the functions that build it, its colour, width, highlight colour,
 * tooltip and screen rectangle, plus optional callbacks for GUI drawing and for left or right
 * clicks.
 */
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.Constants;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
  public class SymbolRequest
  {
    public List<MapSymbolCreator.DelegateFn> CreationFunctions = new List<MapSymbolCreator.DelegateFn>();
    private SymbolRequest.DelegateFn _onGUICallback;
    private SymbolRequest.DelegateFn _buttonPressedCallback;
    private SymbolRequest.DelegateFn _rightButtonPressedCallback;
    /// <summary>
    /// Line width, 2 unless changed.
    /// </summary>
    private float _width = 2f;

    public Color Color { get; set; }

    /// <summary>
    /// Set to true by assigning any of the three callbacks, even a null one; nothing here sets it
    /// back to false.
    /// </summary>
    public bool UseGUI { get; private set; }

    public SymbolRequest.DelegateFn OnGUICallback
    {
      get => this._onGUICallback;
      set
      {
        this._onGUICallback = value;
        this.UseGUI = true;
      }
    }

    public SymbolRequest.DelegateFn ButtonPressedCallback
    {
      get => this._buttonPressedCallback;
      set
      {
        this._buttonPressedCallback = value;
        this.UseGUI = true;
      }
    }

    public SymbolRequest.DelegateFn RightButtonPressedCallback
    {
      get => this._rightButtonPressedCallback;
      set
      {
        this._rightButtonPressedCallback = value;
        this.UseGUI = true;
      }
    }

    public float Width
    {
      get => this._width;
      set => this._width = value;
    }

    public string ToolTipStringToUse { get; set; }

    public Rect GUIRect { get; set; }

    public Color? HighlightColor { get; set; }

    /// <summary>
    /// verts must be non-empty, and the whole array is passed as the index range 0 to Length.
    /// </summary>
    public void CalculateGUIRect(Vector3[] verts) => this.GUIRect = Get.CamData.CameraTransformer.CalculateGUIRectProper(verts.ToList(), 0, verts.Length);

    /// <summary>
    /// Signature shared by the three callbacks: no arguments and no result.
    /// </summary>
    public delegate void DelegateFn();
  }
}
