/*
 * Collects frames into a fixed buffer and averages them into one texture; producing the image
 * empties the buffer for the next batch.
 */
using UnityEngine;

namespace SeltaVel.Core.Cameras
{
    //Integrates the last frames by averaging them
    public class FrameIntegrator : FrameIntegratorBase
    {
        public FrameIntegrator(int bufferSize) : base(bufferSize)
        {
        }

        public void AddFrame(Texture2D frame)
        {
            _w = frame.width;
            _h = frame.height;

            // The size of the last added frame sets the output size, so all frames in a batch are
            // assumed to share dimensions.
            _frames[_index++] = frame.GetPixels();
        }

        public override Texture2D ProduceIntegratedImage()
        {
            var s = base.ProduceIntegratedImage();

            // After this reset, the next image uses only frames added from now on.
            _index = 0;


            return s;
        }
    }
}
