/*
 * Supplies a looping table of 999 smooth Perlin-noise offsets. The table is built on the first
 * GetOffset call, and each call then reads one entry.
 */
using SeltaVel.Core.Maths.ComplexFourier;
using UnityEngine;

namespace SeltaVel.Core.Unity
{
    public class RandomPositionOffsets
    {
        private int _size = 999;

        public float Speed { get; set; }
        public float Scale { get; set; }
        private int _index;
        private bool _initialised = false;


        private Vector3[] _positions = null;

        public Vector3 GetOffset()
        {
            if (!_initialised)
                Initialise();

            // The index is advanced before reading, so the first call returns entry 1 and entry 0
            // comes only after wrapping.
            _index++;
            _index %= _size;

            return _positions[_index];
        }

        public void Initialise()
        {
            _positions = new Vector3[_size];
            Perlin p = new Perlin();


            int i = 1;

            for (i = 0; i < _size; i++)
            {

                Vector3 a;
                // Each axis samples along the noise diagonal at its own rate. Speed and Scale are
                // read only here, so changing them after the first call has no effect unless
                // Initialise runs again.
                float x = i * 0.04f * Speed * 0.1365143f;
                float y = i * 0.04f * Speed * 1.21688f;
                float z = i * 0.04f * Speed * 2.5564f;
                a = new Vector3(p.Noise(x, x, x), p.Noise(y, y, y), p.Noise(z, z, z));
                _positions[i] = a * Scale;

             
            }

            _initialised = true;
        }

    }
}
