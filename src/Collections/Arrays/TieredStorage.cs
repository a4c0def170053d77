/*
 * Sparse 3D storage of three levels that can grow in every direction: a top grid of UpperTier
 * blocks 128 cells wide, each split into 8x8x8 LowerTier blocks of 16 cells that hold the values.
 * The top grid starts at 1x1x1. When Write lands outside it, ShiftAll enlarges it along that axis,
 * and the _xShift, _yShift and _zShift offsets map block coordinates to grid indices. Read never
 * grows the grid and returns default(T) outside it or where no block was made. HasEntry and
 * ClearLowestLevel throw NotSupportedException.
 */
using UnityEngine;
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Collections.Arrays
{
    public class TieredStorage<T> : StorageAbstract<T>
    {
        /// <summary>
        /// A top block spans 128 cells, which matches UpperTier's 8 blocks of 16 (8 &lt;&lt; 4).
        /// </summary>
        static int _bitShift = 7;
        UpperTier<T>[,,] Store = new UpperTier<T>[1, 1, 1];
        int _xShift = 0;
        int _yShift = 0;
        int _zShift = 0;
        int _xSize = 1;
        int _ySize = 1;
        int _zSize = 1;

        public override bool HasEntry(int x, int y, int z)
        {
            throw new NotSupportedException();
        }

        public override void Clear()
        {
            this.Store = new UpperTier<T>[1, 1, 1];
            _xShift = _yShift = _zShift = 0;
            _xSize = _ySize = _zSize = 1;
        }

        public override void ClearLowestLevel()
        {
            throw new NotSupportedException();
        }

        public override void Write(int x, int y , int z, T thing)
        {
            int storeXIndex = (x >> _bitShift) + _xShift;
            int storeYIndex = (y >> _bitShift) + _yShift;
            int storeZIndex = (z >> _bitShift) + _zShift;

            // Example: on a fresh store x = -1 gives block -1 and index -1, so the grid grows by 1
            // at the low x end, _xShift becomes 1, and the index is recomputed as 0.
            if (storeXIndex < 0)
            {
                ShiftAll(0, 1, -storeXIndex);
                storeXIndex = (x >> _bitShift) + _xShift;
            }

            if (storeYIndex < 0)
            {
                ShiftAll(1, 1, -storeYIndex);
                storeYIndex = (y >> _bitShift) + _yShift;
            }

            if (storeZIndex < 0)
            {
                ShiftAll(2, 1, -storeZIndex);
                storeZIndex = (z >> _bitShift) + _zShift;
            }


            // Example: with a 1-wide x axis and no shift, x = 300 gives block 2, so 2 slots are
            // added at the high end and the index stays 2.
            if (storeXIndex >= _xSize)
            {
                ShiftAll(0, -1, storeXIndex - _xSize + 1);
                storeXIndex = (x >> _bitShift) + _xShift;
            }

            if (storeYIndex >= _ySize)
            {
                ShiftAll(1, -1, storeYIndex - _ySize + 1);
                storeYIndex = (y >> _bitShift) + _yShift;
            }

            if (storeZIndex >= _zSize)
            {
                ShiftAll(2, -1, storeZIndex - _zSize + 1);
                storeZIndex = (z >> _bitShift) + _zShift;
            }

            UpperTier<T> thisStore = Store[storeXIndex, storeYIndex, storeZIndex];

            if (thisStore == null)
            {
                // The top block origin is the coordinate floored to a multiple of 128: x = 300
                // gives 256 and x = -1 gives -128.
                thisStore = new UpperTier<T>((x >> _bitShift) <<  _bitShift , (y >> _bitShift) << _bitShift, (z >> _bitShift) <<  _bitShift);
                Store[storeXIndex, storeYIndex, storeZIndex] = thisStore;
            }

            thisStore.Write(x, y, z, thing);
        }

        /// <summary>
        /// Reallocates the whole grid with magnitude more slots on axis dim and copies every old
        /// block across. Direction 1 adds the slots at the low end and moves old blocks up by
        /// magnitude, while direction -1 adds them at the high end and leaves old indices
        /// unchanged.
        /// </summary>
        private void ShiftAll(int dim, int direction, int magnitude)
        {
            int[] newAxisLens = new int[] { Store.GetLength(0), Store.GetLength(1), Store.GetLength(2)};
            newAxisLens[dim] += magnitude;

            UpperTier<T>[,,] hold = new UpperTier<T>[newAxisLens[0], newAxisLens[1], newAxisLens[2]];

            // Each loop range spans exactly the old grid's extent, [magnitude, newLen) when
            // growing low and [0, newLen - magnitude) when growing high, so Store is only read
            // within its old bounds.
            int x0 = (dim == 0 && direction == 1) ? magnitude : 0;
            int x1 = (dim == 0 && direction == -1) ? newAxisLens[0] - magnitude : newAxisLens[0];
            int y0 = (dim == 1 && direction == 1) ? magnitude : 0;
            int y1 = (dim == 1 && direction == -1) ? newAxisLens[1] - magnitude : newAxisLens[1];
            int z0 = (dim == 2 && direction == 1) ? magnitude : 0;
            int z1 = (dim == 2 && direction == -1) ? newAxisLens[2] - magnitude : newAxisLens[2];

            for (int x = x0; x < x1; x++)
            {
                for (int y = y0; y < y1; y++)
                {
                    for (int z = z0; z < z1; z++)
                    {
                        hold[x, y, z] = Store[x - x0, y - y0, z - z0];
                    }
                }
            }

            Store = hold;

            switch (dim)
            {
                case 0:
                    _xSize += magnitude;
                    break;
                case 1:
                    _ySize += magnitude;
                    break;
                case 2:
                    _zSize += magnitude;
                    break;
            }

            // Only low-end growth moves old blocks, so only then must the shift rise to keep block
            // coordinates pointing at the same blocks.
            if (direction == 1)
            {
                switch (dim)
                {
                    case 0:
                        _xShift += magnitude;
                        break;
                    case 1:
                        _yShift += magnitude;
                        break;
                    case 2:
                        _zShift += magnitude;
                        break;
                }
            }
        }

        public override T Read(int x, int y, int z)
        {
            int loadXIndex = x >> _bitShift;
            int loadYIndex = y >> _bitShift;
            int loadZIndex = z >> _bitShift;

            // These are the same index checks as in Write, but coordinates outside the grid simply
            // read as default(T).
            if (loadXIndex + _xShift < 0)
                return default(T);
            if (loadYIndex + _yShift < 0)
                return default(T);
            if (loadZIndex + _zShift < 0)
                return default(T);


            if (loadXIndex + _xShift >= this._xSize)
                return default(T);
            if (loadYIndex + _yShift >= this._ySize)
                return default(T);
            if (loadZIndex + _zShift >= this._zSize)
                return default(T);

            UpperTier<T> thisStore = this.Store[loadXIndex + _xShift, loadYIndex + _yShift, loadZIndex + _zShift];

            if (thisStore == null)
            {
                return default(T);
            }

            return thisStore.Read(x, y, z);
        }
    }

    /// <summary>
    /// A block 128 cells wide made of 8x8x8 LowerTier blocks that are created on first write;
    /// coordinates must lie within [start, start + 128) on each axis.
    /// </summary>
    public class UpperTier<T>
    {
        static int _bitShift = 4;
        int _xStart;
        int _yStart;
        int _zStart;

        public LowerTier<T>[,,] Store = null;
        public UpperTier(int xStart, int yStart, int zStart)
        {
            _xStart = xStart;
            _yStart = yStart;
            _zStart = zStart;
            Store = new LowerTier<T>[8,8,8];
        }

        public void Write(int x, int y, int z, T thing)
        {
            // The offset from the block origin is divided by 16: with start -128, x = -1 gives 127
            // >> 4 = 7.
            int xIndex = (x - _xStart) >> _bitShift;
            int yIndex = (y - _yStart) >> _bitShift;
            int zIndex = (z - _zStart) >> _bitShift;

            LowerTier<T> thisStore = Store[xIndex, yIndex, zIndex];

            if (thisStore == null)
            {
                // The sub-block origin is start plus index times 16, e.g. -128 + 7 * 16 = -16, so
                // LowerTier's local index for x = -1 is 15.
                thisStore = new LowerTier<T>(_xStart + (xIndex <<  _bitShift), _yStart + (yIndex << _bitShift), _zStart + (zIndex << _bitShift));
                Store[xIndex, yIndex, zIndex] = thisStore;
            }

            thisStore.Write(x, y , z , thing);
        }

        public T Read(int x, int y, int z)
        {
            int xIndex = (x - _xStart) >> _bitShift;
            int yIndex = (y - _yStart) >> _bitShift;
            int zIndex = (z - _zStart) >> _bitShift;

            LowerTier<T> thisStore = Store[xIndex, yIndex, zIndex];

            if (thisStore == null)
            {
                return default(T);
            }

            return thisStore.Read(x, y, z);
        }
    }
}
