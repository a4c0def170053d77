/*
 * Draws 2D plots onto the screen vector-line layer and turns plotted squares into clickable GUI
 * buttons. Setup or SetRect fixes the figure's screen area and SetLims the data ranges. Each
 * drawing call then converts data points through Conversions into screen coordinates and queues
 * segments on the wrapper taken from VectorLines.i.VL2DScreen. Squares also records one click area
 * per point. OnGui turns those areas into invisible buttons until Clear empties the list.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Help;
using JetBrains.Annotations;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
    public class Plotter : IPlotter
    {
        /// <summary>
        /// Figure area in screen pixels with y counted up from the bottom, as produced by Setup or
        /// SetRect; every plotted point is mapped into it.
        /// </summary>
        private Rect _figureRect;

        /// <summary>
        /// Data range for x; element 0 is paired with the figure's left edge and element 1 with its
        /// right edge in the conversions.
        /// </summary>
        private Vector2 _xLims;

        private Vector2 _yLims;

        /// <summary>
        /// Captured once at construction. If VectorLines.Prepare has not run yet, this is a
        /// do-nothing wrapper and this plotter never draws.
        /// </summary>
        private IVectorLineWrapper _line;
        /// <summary>
        /// The rect exactly as last passed to SetRect, unconverted; only GetRect reads it, and
        /// Setup leaves it untouched.
        /// </summary>
        private Rect                  _rect;

        /// <summary>
        /// Click areas collected by Squares; entries accumulate across calls until Clear.
        /// </summary>
        public List<Clicks> _clicks = new List<Clicks>();

        public Plotter()
        {
            _line = VectorLines.i.VL2DScreen;
        }

        /// <summary>
        /// With needsScaled, rect is read in a 1280x800 layout with a top-left origin, scaled to
        /// the real screen and flipped so y counts from the bottom. For example, y 100 and height
        /// 200 on a 1600-high screen give y = 1600 - 300/800*1600 = 1000 and height 400. Otherwise
        /// only the flip is applied.
        /// </summary>
        public void Setup(Rect rect, Vector2 XLims, Vector2 YLims, bool needsScaled)
        {
            _figureRect = rect;
            if (needsScaled)
            {
                _figureRect.x      = ( _figureRect.x ) / 1280f * Screen.width;
                _figureRect.width  = ( _figureRect.width ) / 1280f * Screen.width;
                _figureRect.y      = Screen.height - ( _figureRect.y + _figureRect.height ) / 800f * Screen.height;
                _figureRect.height = ( _figureRect.height ) / 800f * Screen.height;
            }
            else
            {
                _figureRect.y = Screen.height - ( _figureRect.y + _figureRect.height );
            }

            _xLims = XLims;
            _yLims = YLims;
        }

        /// <summary>
        /// Same conversion as Setup, but it also stores the raw rect for GetRect and keeps the
        /// current limits.
        /// </summary>
        public void SetRect(Rect rect, bool needsScaled)
        {
            _rect = rect;
            _figureRect = rect;

            if (needsScaled)
            {
                _figureRect.x      = ( _figureRect.x ) / 1280f * Screen.width;
                _figureRect.width  = ( _figureRect.width ) / 1280f * Screen.width;
                _figureRect.y      = Screen.height - ( _figureRect.y + _figureRect.height ) / 800f * Screen.height;
                _figureRect.height = ( _figureRect.height ) / 800f * Screen.height;
            }
            else
            {
                _figureRect.y = Screen.height - ( _figureRect.y + _figureRect.height );
            }
        }

        public Rect GetRect()
        {
            return _rect;
        }

        public void SetLims(Vector2 XLims, Vector2 YLims)
        {
            _xLims = XLims;
            _yLims = YLims;
        }

        public void Clear()
        {
            _clicks.Clear();
        }

        /// <summary>
        /// Must be called from Unity's OnGUI pass, where GUI.Button works. Each stored area becomes
        /// an invisible "empty"-styled button that beeps and then runs its action.
        /// </summary>
        public void OnGui()
        {
            foreach (var click in _clicks)
            {
                if (GUI.Button(click.Rect, "", "empty"))
                {
                 UiSounds.GUISoundManager.GetSingleton().PlayBeep();
                    click.Action.Invoke();
                }
            }
        }

        public void NotInUse()
        {
        }

        public void InUse()
        {
        }

        /// <summary>
        /// Repeats one color and width for every point, then delegates to the per-point overload.
        /// </summary>
        public void Line(float[] Xs, float[] Ys, Color color, float width)
        {
            var colors = new Color[Xs.Length];
            var widths = new float[Xs.Length];

            for (var count = 0; count < colors.Length; count++)
            {
                colors[count] = color;
            }

            for (var count = 0; count < widths.Length; count++)
            {
                widths[count] = width;
            }

            Line(Xs, Ys, colors, widths);
        }

        /// <summary>
        /// Segment k runs from point k-1 to point k and takes colors[k] and widths[k], so index 0
        /// of both arrays is never used. Xs and Ys are converted in place, so the caller's arrays
        /// hold screen coordinates afterwards.
        /// </summary>
        public void Line(float[] Xs, float[] Ys, Color[] colors, float[] widths)
        {
            Conversions(ref Xs, ref Ys);

            for (var count = 1; count < Xs.Length; count++)
            {
                _line.Line(new Vector2(Xs[count - 1], Ys[count - 1]), new Vector2(Xs[count], Ys[count]), colors[count],
                    widths[count]);
            }
        }

        /// <summary>
        /// Draws a vertical bar at data x from data y 0 up to height. Converting (x, 0) yields the
        /// screen base y, and converting (xPosition, height) yields the screen x and the top.
        /// </summary>
        public void Line(float xPosition, float height, Color color, float width)
        {
            var x = xPosition;
            var y = 0.0f;

            Conversion(ref x, ref y);

            Conversion(ref xPosition, ref height);

            _line.Line(new Vector2(xPosition, y), new Vector2(xPosition, height), color, width);
        }

        public void LineOfCrosses(float[] Xs, float[] Ys, Color[] colors, float[] widths)
        {
            Conversions(ref Xs, ref Ys);

            // Half-length of each cross arm in screen pixels, fixed regardless of the data scale.
            var ss = 5f;
            for (var q = 0; q < Xs.Length; q++)
            {
                _line.Line(new Vector2(Xs[q] + ss, Ys[q]), new Vector2(Xs[q] - ss, Ys[q]), colors[q], widths[q]);
                _line.Line(new Vector2(Xs[q], Ys[q] + ss), new Vector2(Xs[q], Ys[q] - ss), colors[q], widths[q]);
            }
        }

        /// <summary>
        /// Each value passes through two TwoPointsClamped calls: from the data limits to 0..1, then
        /// from 0..1 to the figure's pixel span. Elements are overwritten in the arrays themselves,
        /// and Ys must be at least as long as Xs.
        /// </summary>
        private void Conversions(ref float[] Xs, ref float[] Ys)
        {
            for (var count = 0; count < Xs.Length; count++)
            {
                Xs[count] = Interp.TwoPointsClamped(_xLims[0], _xLims[1], 0f, 1f, Xs[count]);

                Xs[count] = Interp.TwoPointsClamped(0f, 1f, _figureRect.x, _figureRect.x + _figureRect.width,
                    Xs[count]);

                Ys[count] = Interp.TwoPointsClamped(_yLims[0], _yLims[1], 0f, 1f, Ys[count]);

                Ys[count] = Interp.TwoPointsClamped(0f, 1f, _figureRect.y, _figureRect.y + _figureRect.height,
                    Ys[count]);
            }
        }

        /// <summary>
        /// Single-point form of Conversions, with the same two steps per axis.
        /// </summary>
        private void Conversion(ref float x, ref float y)
        {
            x = Interp.TwoPointsClamped(_xLims[0], _xLims[1], 0f, 1f, x);

            x = Interp.TwoPointsClamped(0f, 1f, _figureRect.x, _figureRect.x + _figureRect.width, x);

            y = Interp.TwoPointsClamped(_yLims[0], _yLims[1], 0f, 1f, y);

            y = Interp.TwoPointsClamped(0f, 1f, _figureRect.y, _figureRect.y + _figureRect.height, y);
        }

        /// <summary>
        /// sizes[k] is the half side of the square in screen pixels, and actions[k] becomes the
        /// click handler over the same area.
        /// </summary>
        public void Squares(float[] Xs, float[] Ys, Color[] colors, float[] widths, float[] sizes, [NotNull] Action[] actions)
        {
            Conversions(ref Xs, ref Ys);

            var perp = new[]
            {
                new Vector2(-1, -1),
                new Vector2(+1, -1),
                new Vector2(+1, +1),
                new Vector2(-1, +1)
            };

            for (var counter = 0; counter < Xs.Length; counter++)
            {
                var x = Xs[counter];
                var y = Ys[counter];
                var size = sizes[counter];
                var color = colors[counter];
                var width = widths[counter];
                // Starting at the last corner lets the four segments close the outline: 3 to 0, 0
                // to 1, 1 to 2 and 2 to 3.
                var previous = perp[3] * size + new Vector2(x, y);
                for (var i = 0; i < 4; i++)
                {
                    var v = perp[i];

                    _line.Line(previous, new Vector2(x, y) + v * size, color, width);
                    previous = new Vector2(x, y) + v * size;
                }

                _clicks.Add(new Clicks() {Action = actions[counter], Rect = GetGuiButtonRect(x, y, size)});
            }
        }

        /// <summary>
        /// Maps screen coordinates back into the 1280x800 GUI layout; for example, screenX 960 on a
        /// 1920-wide screen gives 640. The size is scaled by the width ratio only, and the result
        /// is a square of side 2*size centred on the point.
        /// </summary>
        private Rect GetGuiButtonRect(float screenX, float screenY, float size)
        {
            screenX = screenX / Screen.width * 1280;
            screenY = screenY / Screen.height *800;
            size = size / Screen.width * 1280;
            
            // GUI rects count y downward from the top, so the bottom-up screen y is flipped.
            screenY = 800 - screenY;
            return new Rect(screenX - size, screenY - size, size * 2, size * 2);
        }

        public class Clicks
        {
            public Rect Rect;

            public Action Action;
        }
    }
}
