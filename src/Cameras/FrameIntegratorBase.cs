/*
 * Base class for frame averagers. Subclasses fill _frames with pixel arrays, keep _index at the
 * number of frames held and set _w and _h to the frame size. ProduceIntegratedImage then averages
 * the first _index frames pixel by pixel.
 */
using UnityEngine;

namespace SeltaVel.Core.Cameras
{
    public abstract class FrameIntegratorBase
    {
        protected int _bufferSize;
        protected Color[][] _frames;

        public int FramesInStore => _index;

        protected int _index = 0;

        protected int _w = -1, _h = -1;

        public FrameIntegratorBase(int bufferSize)
        {
            _bufferSize = bufferSize;
            _frames = new Color[bufferSize][];
        }



        public virtual Texture2D ProduceIntegratedImage()
        {


            // Sums are kept in doubles, so adding many float channels loses less precision before
            // the division.
            var red = new double[_w * _h];
            var green = new double[_w * _h];
            var blue = new double[_w * _h];




            // Only red, green and blue are summed, so the output takes Color's default alpha of 1.
            for (int i = 0; i < _w * _h; i++)
            {
                for (int j = 0; j < _index; j++)
                {
                    red[i] += _frames[j][i].r;
                    green[i] += _frames[j][i].g;
                    blue[i] += _frames[j][i].b;
                }
            }

            var final = new Color[_w * _h];

            for (int i = 0; i < _w * _h; i++)
            {
                red[i] /= _index;
                green[i] /= _index;
                blue[i] /= _index;
                final[i] = new Color((float)red[i], (float)green[i], (float)blue[i]);
            }

            // The pixels are set with SetPixels only; Apply is not called here, so the texture is
            // not uploaded to the GPU by this method.
            var s = new Texture2D(_w, _h);
            s.SetPixels(final);
            return s;
        }
    }
}
