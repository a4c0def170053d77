/*
 * Collects map symbols as deferred draw requests and later draws them as line segments plus
 * clickable overlay buttons. Each Add method adjusts the position and size through the optional
 * delegates given to the constructor, then stores a request whose creation delegates capture those
 * values. Render calls every delegate each time it runs, so vertices are rebuilt from the captured
 * values and drawn through the current VectorLines wrapper. GUIEntry reads each GUI-enabled
 * request's GUIRect, which Render updates through CalculateGUIRect. Requests persist until
 * ClearLines empties the shared list.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Types;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SeltaVel.Core.Drawing
{
	[Serializable]
	public class SymbolDrawer
	{
		/// <summary>
		/// The first delegate is called without a null check by every Vector3d overload; the other
		/// two are optional and skipped when null.
		/// </summary>
		public SymbolDrawer(Func<Vector3d, Vector3> universalToGamePosition, Func<Vector3, Vector3> gamePositionAdjustment, Func<float> gameScalingAdjustment)
		{
			_universalToGamePosition = universalToGamePosition;
			_gamePositionAdjustment = gamePositionAdjustment;
			_gameScalingAdjustment = gameScalingAdjustment;
		}

		/// <summary>
		/// Drops every pending request, including the ones whose references callers still hold.
		/// </summary>
		public void ClearLines()
		{
			_symbolRequestList.Clear();
		}

		public void Render()
		{
			IVectorLineWrapper lineWrapper = VectorLines.i.Current;
			// Requests draw in the order they were added, and within a request in the order of
			// their creation functions.
			foreach (SymbolRequest symbolRequest in _symbolRequestList)
			{
				foreach (MapSymbolCreator.DelegateFn delegateFn in symbolRequest.CreationFunctions)
				{
					Vector3[] verts = delegateFn();
					if (symbolRequest.UseGUI)
					{
						// Runs for each vertex array of the request, including bounding box arrays
						// when present.
						symbolRequest.CalculateGUIRect(verts);
					}
					DrawIt(verts, symbolRequest.Color, symbolRequest.Width);
				}
			}
		}

		/// <summary>
		/// Treats the vertices as independent pairs: each odd index closes a segment that starts at
		/// the vertex before it. For example, 5 vertices draw 0–1 and 2–3, and the unpaired last
		/// vertex is ignored. The zero starting vector is never drawn, because index 0 is even.
		/// </summary>
		private void DrawIt(Vector3[] verts, Color color, float width)
		{
			var current = VectorLines.i.Current;
			var num = 0;
			var vector = new Vector3(0f, 0f, 0f);
			foreach (var vector2 in verts)
			{
				if (num % 2 == 1)
				{
					current.Line(vector, vector2, color, width, true);
				}
				vector = vector2;
				num++;
			}
		}

		/// <summary>
		/// Counts only GUI-enabled requests, so the fallback tooltip text is "0sym", "1sym" and so
		/// on in that order.
		/// </summary>
		public void GUIEntry()
		{
			var num = 0;
			foreach (var current in _symbolRequestList)
			{
				if (current.UseGUI)
				{
					var text = num + "sym";
					if (!string.IsNullOrEmpty(current.ToolTipStringToUse))
					{
						text = current.ToolTipStringToUse;
					}
					var gUIRect = current.GUIRect;
					var gUIStyle = R_VectorLines.SO_VectorLines.Get().STYLE_UiButton;
					// The highlight colour only tints this button, because the background colour
					// is reset to white after it.
					if (current.HighlightColor != null)
					{
						gUIStyle = R_VectorLines.SO_VectorLines.Get().Style_UiButtonHighlight;
						GUI.backgroundColor = current.HighlightColor.Value;
					}
					if (GUI.Button(gUIRect, new GUIContent("", text), gUIStyle))
					{
						// Mouse button 0 goes to the primary callback; any other button goes to
						// the right-button callback.
						if (Event.current.button == 0)
						{
							if (current.ButtonPressedCallback != null)
							{
								current.ButtonPressedCallback();
							}
						}
						else
						{
							if (current.RightButtonPressedCallback != null)
							{
								current.RightButtonPressedCallback();
							}
						}
					}
					GUI.backgroundColor = Color.white;
					// The tooltip text doubles as a hover test. Two requests with the same tooltip
					// string both match and both run their callbacks.
					if (GUI.tooltip == text && current.OnGUICallback != null)
					{
						current.OnGUICallback();
					}
					num++;
				}
			}
		}

		public SymbolRequest AddCircle(Vector3d up, Quaternion r, float s, int lines, Color color, float width)
		{
			// Converts from universal coordinates first, then applies the same adjustments as the
			// Vector3 overload.
			return AddCircle(_universalToGamePosition(up), r, s, lines, color, width);
		}

		public SymbolRequest AddCircle(Vector3 p, Quaternion r, float s, int lines, Color color, float width)
		{
			// Position adjustment runs before scaling, and both results are captured by the lambda
			// below, so later changes to the delegates do not affect this request.
			if (_gamePositionAdjustment != null)
			{
				p = _gamePositionAdjustment(p);
			}
			if (_gameScalingAdjustment != null)
			{
				s *= _gameScalingAdjustment();
			}
			var symbolRequest = new SymbolRequest
			{
				Color = color,
				Width = width
			};
			symbolRequest.CreationFunctions.Add(() => MapSymbolCreator.MakeCircle(p, r, s, lines));
			_symbolRequestList.Add(symbolRequest);
			return symbolRequest;
		}

		public SymbolRequest AddForceMarker(Vector3d up, Quaternion r, ForceMarkerType type, Color color, Vector3 s, SymbolDrawerExtraMarkings extra = SymbolDrawerExtraMarkings.None, float width = 2f)
		{
			return AddForceMarker(_universalToGamePosition(up), r, type, color, s, extra, width);
		}

		/// <summary>
		/// The marker's own vertices are always the first creation function. The optional bounding
		/// box functions below read index 0, so the box follows the marker's vertices each time
		/// Render runs.
		/// </summary>
		public SymbolRequest AddForceMarker(Vector3 p, Quaternion r, ForceMarkerType type, Color color, Vector3 s, SymbolDrawerExtraMarkings extra = SymbolDrawerExtraMarkings.None, float width = 2f)
		{
			if (_gamePositionAdjustment != null)
			{
				p = _gamePositionAdjustment(p);
			}
			if (_gameScalingAdjustment != null)
			{
				// Every component of the Vector3 size is multiplied by the same scale factor.
				s *= _gameScalingAdjustment();
			}
			var request = new SymbolRequest
			{
				Color = color,
				Width = width
			};
			request.CreationFunctions.Add(() => MapSymbolCreator.ForceMarker(p, r, type, s));
			if (extra == SymbolDrawerExtraMarkings.BoundingBox)
			{
				request.CreationFunctions.Add(() => MapSymbolCreator.BoundingBox(request.CreationFunctions[0]));
			}
			else if (extra == SymbolDrawerExtraMarkings.BoundingBoxScreenSpace)
			{
				request.CreationFunctions.Add(() => MapSymbolCreator.BoundingBoxScreenSpace(request.CreationFunctions[0]));
			}
			_symbolRequestList.Add(request);
			return request;
		}

		/// <summary>
		/// Adds two requests: a width-1 holder in the outer colour and a width-4 fill in the inner
		/// colour. Only the holder is returned, so settings such as UseGUI or callbacks made on the
		/// result apply to the outline alone.
		/// </summary>
		public SymbolRequest AddHealthBar(Vector3 p, float size, float healthFraction, Color outerColor, Color innerColor)
		{
			if (_gamePositionAdjustment != null)
			{
				p = _gamePositionAdjustment(p);
			}
			if (_gameScalingAdjustment != null)
			{
				size *= _gameScalingAdjustment();
			}
			var symbolRequest = new SymbolRequest
			{
				Color = outerColor,
				Width = 1f
			};
			symbolRequest.CreationFunctions.Add(() => MapSymbolCreator.HealthBarHolder(p, size));
			_symbolRequestList.Add(symbolRequest);
			var symbolRequest2 = new SymbolRequest
			{
				Color = innerColor,
				Width = 4f
			};
			// The fill is added after the holder, so Render draws it on top.
			symbolRequest2.CreationFunctions.Add(() => MapSymbolCreator.HealthBar(p, size, healthFraction));
			_symbolRequestList.Add(symbolRequest2);
			return symbolRequest;
		}

		public SymbolRequest AddFleetMarker(Vector3d p, Quaternion r, Color color, float size, SymbolDrawerExtraMarkings extra = SymbolDrawerExtraMarkings.None, float width = 2f)
		{
			return AddFleetMarker(_universalToGamePosition(p), r, color, size, extra, width);
		}

		/// <summary>
		/// Only BoundingBox is honoured here; BoundingBoxScreenSpace adds nothing extra.
		/// </summary>
		public SymbolRequest AddFleetMarker(Vector3 p, Quaternion r, Color color, float size, SymbolDrawerExtraMarkings extra = SymbolDrawerExtraMarkings.None, float width = 2f)
		{
			if (_gamePositionAdjustment != null)
			{
				p = _gamePositionAdjustment(p);
			}
			if (_gameScalingAdjustment != null)
			{
				size *= _gameScalingAdjustment();
			}
			var request = new SymbolRequest
			{
				Color = color,
				Width = width
			};
			request.CreationFunctions.Add(() => MapSymbolCreator.FleetMarker(p, r, size));
			if (extra == SymbolDrawerExtraMarkings.BoundingBox)
			{
				request.CreationFunctions.Add(() => MapSymbolCreator.BoundingBox(request.CreationFunctions[0]));
			}
			_symbolRequestList.Add(request);
			return request;
		}

		public SymbolRequest AddStaticFleetMarker(Vector3 p, Quaternion r, Color color, float size, SymbolDrawerExtraMarkings extra = SymbolDrawerExtraMarkings.None, float width = 2f)
		{
			if (_gamePositionAdjustment != null)
			{
				p = _gamePositionAdjustment(p);
			}
			if (_gameScalingAdjustment != null)
			{
				size *= _gameScalingAdjustment();
			}
			var request = new SymbolRequest
			{
				Color = color,
				Width = width
			};
			request.CreationFunctions.Add(() => MapSymbolCreator.StaticFleetMarker(p, r, size));
			if (extra == SymbolDrawerExtraMarkings.BoundingBox)
			{
				request.CreationFunctions.Add(() => MapSymbolCreator.BoundingBox(request.CreationFunctions[0]));
			}
			_symbolRequestList.Add(request);
			return request;
		}

		public SymbolRequest AddArrow(Vector3d up1, Vector3d up2, Color color, float width = 2f)
		{
			return AddArrow(_universalToGamePosition(up1), _universalToGamePosition(up2), color, width);
		}

		/// <summary>
		/// Both endpoints are adjusted, but no scaling is applied.
		/// </summary>
		public SymbolRequest AddArrow(Vector3 p1, Vector3 p2, Color color, float width = 2f)
		{
			if (_gamePositionAdjustment != null)
			{
				p1 = _gamePositionAdjustment(p1);
				p2 = _gamePositionAdjustment(p2);
			}
			var request = new SymbolRequest
			{
				Color = color,
				Width = width
			};
			request.CreationFunctions.Add(() => MapSymbolCreator.Arrow(p1, p2));
			_symbolRequestList.Add(request);
			return request;
		}

		public SymbolRequest AddVerticalStand(Vector3d up1, Color color, float width = 2f)
		{
			return AddVerticalStand(_universalToGamePosition(up1), color, width);
		}

		/// <summary>
		/// Builds a stand from the point down to y = 0. The ground point is derived before the
		/// adjustment, and both ends are then adjusted.
		/// </summary>
		public SymbolRequest AddVerticalStand(Vector3 p1, Color color, float width = 2f)
		{
			var p2 = p1;
			p2.y = 0f;
			if (_gamePositionAdjustment != null)
			{
				p1 = _gamePositionAdjustment(p1);
				p2 = _gamePositionAdjustment(p2);
			}
			// Returns null for short stands, so callers must check the result. For example, with
			// no adjustment, (5, 8, 3) pairs with (5, 0, 3); that distance of 8 is below 10, so
			// nothing is added.
			if (Vector3.Distance(p1, p2) < 10f)
			{
				return null;
			}
			var request = new SymbolRequest
			{
				Color = color,
				Width = width
			};
			request.CreationFunctions.Add(() => MapSymbolCreator.HeightStand(p1, p2));
			_symbolRequestList.Add(request);
			return request;
		}

		public SymbolRequest AddLine(Vector3d up1, Vector3d up2, Color color, float width)
		{
			return AddLine(_universalToGamePosition(up1), _universalToGamePosition(up2), color, width);
		}

		public SymbolRequest AddLine(Vector3 p1, Vector3 p2, Color color, float width)
		{
			if (_gamePositionAdjustment != null)
			{
				p1 = _gamePositionAdjustment(p1);
				p2 = _gamePositionAdjustment(p2);
			}
			var request = new SymbolRequest
			{
				Color = color,
				Width = width
			};
			request.CreationFunctions.Add(() => MapSymbolCreator.Line(p1, p2));
			_symbolRequestList.Add(request);
			return request;
		}

		/// <summary>
		/// Width is not set here, so the request keeps whatever default SymbolRequest gives it, and
		/// size is not scaled.
		/// </summary>
		public SymbolRequest AddMissile(Vector3 p, Quaternion r, Color color)
		{
			if (_gamePositionAdjustment != null)
			{
				p = _gamePositionAdjustment(p);
			}
			var request = new SymbolRequest
			{
				Color = color
			};
			request.CreationFunctions.Add(() => MapSymbolCreator.Missile(p, r));
			_symbolRequestList.Add(request);
			return request;
		}

		/// <summary>
		/// Same as the missile case: the width default and size come from SymbolRequest and
		/// MapSymbolCreator, with no scaling applied.
		/// </summary>
		public SymbolRequest AddTargettingCircle(Vector3 p, Color color)
		{
			if (_gamePositionAdjustment != null)
			{
				p = _gamePositionAdjustment(p);
			}
			var request = new SymbolRequest
			{
				Color = color
			};
			request.CreationFunctions.Add(() => MapSymbolCreator.TargettingCircle(p));
			_symbolRequestList.Add(request);
			return request;
		}

		public void NotInUse()
		{
		}

		public SymbolRequest AddCross(Vector3d p, float size, Color color, int width)
		{
			return AddCross(_universalToGamePosition(p), size, color, width);
		}

		/// <summary>
		/// The integer width is widened to float when it is stored in the request.
		/// </summary>
		public SymbolRequest AddCross(Vector3 p, float size, Color color, int width)
		{
			if (_gamePositionAdjustment != null)
			{
				p = _gamePositionAdjustment(p);
			}
			if (_gameScalingAdjustment != null)
			{
				size *= _gameScalingAdjustment();
			}
			var request = new SymbolRequest
			{
				Color = color,
				Width = width
			};
			request.CreationFunctions.Add(() => MapSymbolCreator.MakeCross(p, size));
			_symbolRequestList.Add(request);
			return request;
		}

		/// <summary>
		/// Optional multiplier applied to symbol sizes; it is called once per Add call, not once
		/// per render.
		/// </summary>
		private readonly Func<float> _gameScalingAdjustment;

		/// <summary>
		/// Optional remap of game positions, applied to every point an Add method receives.
		/// </summary>
		private readonly Func<Vector3, Vector3> _gamePositionAdjustment;

		/// <summary>
		/// The pending requests that Render and GUIEntry walk in order; it grows with every Add
		/// until ClearLines runs.
		/// </summary>
		private readonly List<SymbolRequest> _symbolRequestList = new List<SymbolRequest>();

		private readonly Func<Vector3d, Vector3> _universalToGamePosition;
	}
}
