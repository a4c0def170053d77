using System;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
    /// <summary>
    /// Draws two-dimensional plots. Call Setup before drawing.
    /// </summary>
    public interface IPlotter
    {
        void Clear();

        void Line( float[] Xs, float[] Ys, Color color, float width );

        /// <summary>
        /// Same as above, with a colour and a width for each point.
        /// </summary>
        void Line( float[] Xs, float[] Ys, Color[] colors, float[] widths );

        // Draw a bar
        void Line( float xPosition, float height, Color color, float width );

        // Draw a bunch of squares
        void Squares( float[] Xs, float[] Ys, Color[] colors, float[] widths, float[] sizes, Action[] actions );

        // Define the max and min of the axis, and the actual size of the window to draw to
        void Setup( Rect rect, Vector2 XLims, Vector2 YLims, bool needsScaling );

        // Draw itself on a canvas, in the gui
        void OnGui();

        /// <summary>
        /// These two mark whether the plotter is in use at the moment.
        /// </summary>
        void NotInUse();

        void InUse();
    }
}
