/*
 * Copies clear, projection and aspect settings from one camera to another, clamping the far plane
 * to at most 10000 and the near plane to at least 0.2; a null destination is ignored.
 */
using UnityEngine;

namespace SeltaVel.Core.Cameras
{
    public static class CamCopy
    {

        public static void CopyCamData(Camera src, Camera dest)
        {
            if (dest == null)
            {
                return;
            }
            // copy all relevant camera parameters to the new camera:
            dest.clearFlags = src.clearFlags;
            dest.backgroundColor = src.backgroundColor;
            dest.farClipPlane = Mathf.Min(10000, src.farClipPlane);
            dest.nearClipPlane = Mathf.Max(0.2f, src.nearClipPlane);
            dest.orthographic = src.orthographic;
            dest.fieldOfView = src.fieldOfView;
            dest.aspect = src.aspect;
            dest.orthographicSize = src.orthographicSize;


        }
    }
}
