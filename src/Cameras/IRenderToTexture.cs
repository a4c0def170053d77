/*
 * Captures a rendered image into a Texture2D.
 */
using UnityEngine;

namespace SeltaVel.Core.Cameras
{
    public interface IRenderToTexture
    {
        Texture2D CaptureImage();
    }
}
