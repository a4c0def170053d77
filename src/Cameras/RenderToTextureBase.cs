/*
 * Base class for capture strategies that render from one given camera, which it keeps for
 * CaptureImage.
 */
using UnityEngine;

namespace SeltaVel.Core.Cameras
{
    public abstract class RenderToTextureBase : IRenderToTexture
    {
        protected readonly Camera _cam;

        public abstract Texture2D CaptureImage();


        public RenderToTextureBase(Camera cam)
        {
            _cam = cam;
        }






    }
}
