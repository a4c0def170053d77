/*
 * Storage that keeps nothing: every Read yields default(T), Write and both clears do nothing, and
 * HasEntry is always false, so it fits any StorageAbstract slot where no data should be held.
 */
using UnityEngine;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Collections.Arrays
{
    public class EmptyStore<T> : StorageAbstract<T>
    {
        public override T Read(int x, int y, int z)
        {
            return default(T);
        }

        public override void Write(int x, int y, int z, T obj)
        {

        }

        public override bool HasEntry(int x, int y, int z)
        {
            return false;
        }

        public override void Clear()
        {

        }

        public override void ClearLowestLevel()
        {

        }
    }
}
