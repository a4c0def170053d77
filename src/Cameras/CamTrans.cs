/*
 * Wraps a Unity camera to turn world points into screen coordinates with a top-left origin, and to
 * bound a range of vertices with a padded screen rectangle.
 */
using System.Collections.Generic;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Cameras
{
    public class CamTrans : ICamTrans
    {
        private Camera _cam;

        public CamTrans(Camera cam)
        {
            _cam = cam;
        }

        public Vector3 Forward => _cam.transform.forward;

        /// <summary>
        /// A point on or behind the camera plane (non-positive dot product with forward) returns
        /// okay false and the off-screen value (-10000, -10000) rather than a projected position.
        /// </summary>
        public Vector2 GameToScreen(Vector3 gp, out bool okay, bool flipVertical = true)
        {
            if (Vector3.Dot(gp - _cam.transform.position, _cam.transform.forward) > 0)
            {
                Vector3 screenPos = _cam.WorldToScreenPoint(gp);
                if (flipVertical)
                {
                    // Converts from Unity's bottom-left screen origin to a top-left one.
                    screenPos.y = _cam.pixelHeight - screenPos.y;
                }

                okay = true;
                return new Vector2(screenPos.x, screenPos.y);
            }

            okay = false;
            return new Vector2(-10000f, -10000f);
        }

        /// <summary>
        /// Covers verts[start] up to but not including verts[stop], truncating to whole pixels and
        /// flipping y, then adds 2 pixels on each side: min (10,20) and max (30,40) give
        /// Rect(8,18,24,24). An empty range leaves the ±10000 starting bounds, which gives a
        /// rectangle of negative size.
        /// </summary>
        public Rect CalculateGUIRectProper(List<Vector3> verts, int start, int stop)
        {
            float h = _cam.pixelHeight;
            var min = new Vector2i(10000, 10000);
            var max = new Vector2i(-10000, -10000);


            for (int i = start; i < stop; i++)
            {
                var p = _cam.WorldToScreenPoint(verts[i]);
                int x = (int)p.x;
                int y = (int)(h - p.y);

                min.x = Mathf.Min(min.x, x);
                min.y = Mathf.Min(min.y, y);

                max.x = Mathf.Max(max.x, x);
                max.y = Mathf.Max(max.y, y);
            }

            Rect guiRect = new Rect(min[0] - 2, min[1] - 2, max[0] - min[0] + 4, max[1] - min[1] + 4);
            return guiRect;
        }
    }
}
