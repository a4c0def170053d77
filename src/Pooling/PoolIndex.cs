using UnityEngine;

namespace SeltaVel.Core.Pooling
{
    public class PoolIndex
    {
        public int PoolSize { get; set; }

        /// <summary>
        /// When the game is networked, only the first MultiplayerPoolCap slots are cycled. For
        /// example, with a cap of 50 and a pool size of 200, only slots 0 to 49 are used.
        /// </summary>
        public int UsablePoolSize => Net.NetworkType != NetworkType.Disconnected
            ? Mathf.Min(MultiplayerPoolCap, PoolSize)
            : PoolSize;

        /// <summary>
        /// Moves to the next slot and wraps at the usable size. It starts at -1, so the first call
        /// returns 0.
        /// </summary>
        public int CycleIndex()
        {
            Index++;

            if (Index >= UsablePoolSize)
            {
                Index = 0;
            }

            return Index;
        }

        /// <summary>
        /// Cycles to the next array position. If false it means we have reset and have cycled more than the pool size without one becoming free.
        /// </summary>
        public bool CycleInactiveIndex(ref int cyclesMade, ref int valueNow)
        {
            // Each call advances one slot and counts it. Once a full lap of usable slots has been
            // counted, it still advances but reports false so the caller can stop searching.
            if (cyclesMade < UsablePoolSize)
            {
                cyclesMade++;
                Index++;

                if (Index >= UsablePoolSize)
                {
                    Index = 0;
                }

                valueNow = Index;

                return true;
            }
            else
            {
                CycleIndex();
                valueNow = Index;

                return false;
            }
        }

        /// <summary>
        /// The large default means the cap has no practical effect unless it is set lower.
        /// </summary>
        public int MultiplayerPoolCap { get; set; } = 100000000;

        public int Index = -1;
    }
}
