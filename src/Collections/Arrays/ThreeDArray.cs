/*
 * Dense, bounded 3D grid: each incoming coordinate is shifted by a fixed offset into [0, max) on
 * its axis. Writes outside that box are silently ignored and reads there return default(T).
 * HasEntry returns true for any coordinate, inside the box or not.
 */
using UnityEngine;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Collections.Arrays
{
    public class ThreeDArray<T> : StorageAbstract<T>
    {
        public T[,,] array = null;

        private int _maxX = 0;
        private int _maxY = 0;
        private int _maxZ = 0;
        private int _offsetX;
        private int _offsetY;
        private int _offsetZ;

        /// <summary>
        /// After Clear the bounds are zero and the array is null, so every later Write is dropped
        /// and every Read returns default(T).
        /// </summary>
        public override void Clear()
        {
            this.array = null;
            _maxX = 0;
            _maxY = 0;
            _maxZ = 0;
            _offsetX = 0;
            _offsetY = 0;
            _offsetZ = 0;
        }

        public override void ClearLowestLevel()
        {
            this.Clear();
        }

        public ThreeDArray(int maxX, int maxY, int maxZ, int offsetX = 0, int offsetY = 0, int offsetZ = 0)
        {
            _maxX = maxX;
            _maxY = maxY;
            _maxZ = maxZ;
            _offsetX = offsetX;
            _offsetY = offsetY;
            _offsetZ = offsetZ;

            this.array = new T[maxX, maxY, maxZ];
        }

        public override void Write(int x, int y, int z, T thing)
        {
            // Example: offsetX = 8 and maxX = 16 store x from -8 to 7 at indices 0 to 15, while x
            // = 8 maps to 16 and is ignored.
            x += _offsetX;
            y += _offsetY;
            z += _offsetZ;

            if (x >= 0 && y >= 0 && z >= 0 && x < this._maxX && y < this._maxY && z < this._maxZ)
                this.array[x, y, z] = thing;
        }

        public override T Read(int x, int y, int z)
        {
            x += _offsetX;
            y += _offsetY;
            z += _offsetZ;

            if (x >= 0 && y >= 0 && z >= 0 && x < this._maxX && y < this._maxY && z < this._maxZ)
                return this.array[x, y, z];
            else
                return default(T);
        }

        public override bool HasEntry(int x, int y, int z)
        {
            return true;
        }
    }
}
