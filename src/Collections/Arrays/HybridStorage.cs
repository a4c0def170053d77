/*
 * Sparse 3D storage that splits space into 16x16x16 blocks: three nested dictionaries, keyed by
 * the block coordinate on each axis (coordinate >> 4), lead to a dense LowerTier that holds the
 * block's cells. Write creates any missing dictionary level or block on demand, and Read returns
 * default(T) as soon as a level is missing. HasEntry is not supported and throws.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Collections.Arrays
{
    public class HybridStorage<T> : StorageAbstract<T>
    {
        Dictionary<int, Dictionary<int,Dictionary<int, LowerTier<T>>>> myDictionary = new Dictionary<int, Dictionary<int, Dictionary<int, LowerTier<T>>>>();

        /// <summary>
        /// Read and Write share these fields: each call overwrites them with its own lookup path,
        /// and a failed TryGetValue leaves the level it reached null.
        /// </summary>
        Dictionary<int, Dictionary<int, LowerTier<T>>> second;
        Dictionary<int, LowerTier<T>> third;
        LowerTier<T> forth;

        public override bool HasEntry(int x, int y, int z)
        {
            throw new NotSupportedException();
        }

        public override void Clear()
        {
            myDictionary.Clear();
            second = null;
            third = null;
            forth = null;
        }

        public override void ClearLowestLevel()
        {
            forth = null;
        }

        public override T Read(int xIn, int yIn, int zIn)
        {
            // The arithmetic shift floors toward negative infinity: xIn = 17 gives block 1 and xIn
            // = -1 gives block -1, so negative coordinates get their own blocks.
            int x = xIn >> 4;
            int y = yIn >> 4;
            int z = zIn >> 4;

            if (!myDictionary.TryGetValue(x, out second))
            {
                return default(T);
            }

            if (!second.TryGetValue(y, out third))
            {
                return default(T);
            }

            if (!third.TryGetValue(z, out forth))
            {
                return default(T);
            }

            return forth.Read(xIn, yIn, zIn);
        }

        public override void Write(int xIn, int yIn, int zIn, T thing)
        {
            int x = xIn >> 4;
            int y = yIn >> 4;
            int z = zIn >> 4;

            if (!myDictionary.TryGetValue(x, out second))
            {
                second = new Dictionary<int, Dictionary<int, LowerTier<T>>>();
                myDictionary.Add(x, second);
            }

            if (!second.TryGetValue(y, out third))
            {
                third = new Dictionary<int, LowerTier<T>>();
                second.Add(y, third);
            }

            if (!third.TryGetValue(z, out forth))
            {
                // The block origin is the block coordinate times 16, e.g. block -1 starts at -16,
                // so xIn = -1 lands at local index 15.
                forth = new LowerTier<T>(x << 4, y << 4, z << 4);
                third.Add(z, forth);
            }

            forth.Write(xIn, yIn, zIn, thing);
        }
    }

    /// <summary>
    /// A dense 16x16x16 block anchored at a start corner; callers must pass coordinates within
    /// [start, start + 16) on each axis, or the array index is out of range.
    /// </summary>
    public class LowerTier<T>
    {
        int _xStart;
        int _yStart;
        int _zStart;

        public T[,,] Store = null;

        public LowerTier(int xStart, int yStart, int zStart)
        {
            _xStart = xStart;
            _yStart = yStart;
            _zStart = zStart;
            Store = new T[16, 16, 16];
        }

        public void Write(int x, int y, int z, T thing)
        {
            x -= _xStart;
            y -= _yStart;
            z -= _zStart;

            Store[x, y, z] = thing;
        }

        public T Read(int x, int y, int z)
        {
            x -= _xStart;
            y -= _yStart;
            z -= _zStart;

            return Store[x, y, z];
        }
    }
}
