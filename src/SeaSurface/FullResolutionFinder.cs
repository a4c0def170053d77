/*
 * Caches one water height per position passed to UpdateAll, at full integer resolution keyed by x
 * and z. Lookups are answered from that cache, or from the last parameter set when a point is
 * missing.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.SeaSurface
{
    public class FullResolutionFinder<T> : AbstractLocalWaterLevelFinder<T>
    {
        public FullResolutionFinder(Func<T, Vector3i> fnConversion) : base(fnConversion)
        {
        }

        public override float GetWaterLevel(Vector3i localPosition)
        {
            return GetWaterLevel(localPosition.x, localPosition.z);
        }

        public override float GetWaterLevel(int x, int z)
        {
            if (Active == false)
            {
                return -10000;
            }

            if(WaterLevelArray.TryRead(x,z, out var r))
            {
                return r;
            }

            if (LastParameterSet == null)
            {
                return -10000;
            }

            // Cache misses are computed at height 0 and not stored.
            return 
                LastParameterSet.
                CalcLevel(new Vector3(x, 0, z));
        }



        public override void UpdateAll(bool isPossiblyInWater,List<T> localPositions, CalculationParameters parameters)
        {
            this.LastParameterSet = parameters;
            IsPossiblyInWater = isPossiblyInWater;
            // Reset before the loop, so an empty position list leaves the maximum at -1000.
            MaximumWaterLevel = -1000;

            for (int i = 0; i < localPositions.Count; i++)
            {
                Vector3i localPosition = FnConversion(localPositions[i]);
                var b = parameters.CalcLevel(localPosition);

                MaximumWaterLevel = Mathf.Max(MaximumWaterLevel, b);

                // Positions that share x and z overwrite each other, so the last one in the list
                // wins.
                WaterLevelArray.Write(localPosition.x, localPosition.z, b);
            }
        }
    }
}
