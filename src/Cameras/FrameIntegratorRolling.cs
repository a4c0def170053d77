/*
 * Keeps the most recent frames in a circular buffer, so each average covers up to the last
 * bufferSize frames without any reset.
 */
using System;
using UnityEngine;

namespace SeltaVel.Core.Cameras
{
    public class FrameIntegratorRolling : FrameIntegratorBase
    {
        public FrameIntegratorRolling(int bufferSize) : base(bufferSize)
        {
        }

        private int _rollingIndex = 0;
        public void AddFrame(Texture2D frame)
        {
            // _index counts the frames held, capped at the buffer size, while _rollingIndex is the
            // slot to overwrite next; with a size of 3, the fourth frame replaces slot 0 and the
            // count stays at 3.
            _index++;

            _index = Math.Min(_index, _bufferSize);

            _w = frame.width;
            _h = frame.height;

            _frames[_rollingIndex++] = frame.GetPixels();

            if (!(_rollingIndex < _bufferSize))
            {
                _rollingIndex = 0;
            }
        }

        public override Texture2D ProduceIntegratedImage()
        {
            var s = base.ProduceIntegratedImage();



            return s;
        }
    }
}
