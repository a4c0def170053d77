/*
 * Captures the whole screen as a texture, with superSize multiplying the resolution of the
 * capture.
 */
using UnityEngine;

namespace SeltaVel.Core.Cameras
{
    public class RenderToTextureScreenShot : IRenderToTexture
    {
        private int _superSize;

        public RenderToTextureScreenShot(int superSize)
        {
            _superSize = superSize;
        }

        public Texture2D CaptureImage()
        {
            return ScreenCapture.CaptureScreenshotAsTexture(_superSize);
        }
    }
}
