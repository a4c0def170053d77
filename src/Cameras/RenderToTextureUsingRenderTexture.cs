/*
 * Sends a camera's output into an offscreen render texture of fixed size, and on each capture
 * copies that texture into a new readable texture.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Cameras
{
    public class RenderToTextureUsingRenderTexture : RenderToTextureBase
    {
        int CameraHorizontalResolution;
        int CameraVerticalResolution;


        public RenderToTextureUsingRenderTexture(Camera cam, int hRes, int vRes) : base(cam)
        {

            CameraHorizontalResolution = hRes;
            CameraVerticalResolution = vRes;

            // 24 is the depth buffer bit count; from here on the camera draws into this texture
            // instead of the screen.
            var r = new RenderTexture(CameraHorizontalResolution, CameraVerticalResolution, 24);
            cam.targetTexture = r;
        }

        public override Texture2D CaptureImage()
        {
            // ReadPixels reads from RenderTexture.active, so the camera's target is made active
            // first, and Apply uploads the copied pixels. Each call creates a new texture that is
            // kept across scene loads.
            var t = new Texture2D(_cam.targetTexture.width, _cam.targetTexture.height, TextureFormat.RGB24, false);
            UnityEngine.Object.DontDestroyOnLoad(t);
            RenderTexture.active = _cam.targetTexture;
            _cam.pixelRect = new Rect(0, 0, CameraHorizontalResolution, CameraVerticalResolution);
            t.ReadPixels(_cam.pixelRect, 0, 0);
            t.Apply();
            return t;
        }
    }
}
