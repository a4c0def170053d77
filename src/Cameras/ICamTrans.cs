/*
 * Converts game positions to screen points, bounds a range of vertices as a GUI rectangle, and
 * exposes a forward vector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Core.Cameras
{
    public interface ICamTrans
    {
        Rect CalculateGUIRectProper( List<Vector3> verts, int start, int stop );

        /// <summary>
        /// okay reports whether the conversion succeeded. flipVertical defaults to true.
        /// </summary>
        Vector2 GameToScreen( Vector3 gp, out bool okay, bool flipVertical = true );

        Vector3 Forward { get; }
    }
}
