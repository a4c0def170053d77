/*
 * Shared base for finders that cache water heights on a sparse 2D store keyed by local x and z. A
 * conversion function maps each caller item to an integer position. Subclasses fill the cache in
 * UpdateAll and read it in GetWaterLevel, and CleanUp switches the finder off.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.SeaSurface
{
    public abstract class AbstractLocalWaterLevelFinder<T> : ILocalWaterLevelFinderPlus<T>
    {
        protected readonly Func<T, Vector3i> FnConversion;

        public IStorageTwoD<float> WaterLevelArray { get; protected set; }

        public bool Active { get; private set; } = true;

        public bool IsPossiblyInWater { get; set; }

        protected AbstractLocalWaterLevelFinder(Func<T, Vector3i> fnConversion)
        {
            this.FnConversion = fnConversion;
            WaterLevelArray = new TwoDDictionaryTwoD<float>();
            // Stays very high until the first UpdateAll resets it.
            MaximumWaterLevel = 10000000f;
        }

        public float MaximumWaterLevel { get; protected set; }

        protected CalculationParameters LastParameterSet;

        public abstract float GetWaterLevel(Vector3i localPosition);

        public abstract float GetWaterLevel(int x, int z);

        /// <summary>
        /// Active becomes false before the array is dropped; the shown subclasses check Active
        /// first in GetWaterLevel, so after cleanup they return a fixed value and never read the
        /// array.
        /// </summary>
        public virtual void CleanUp()
        {
            Active = false;

            WaterLevelArray.Clear();
            WaterLevelArray = null;
        }

        public abstract void UpdateAll(bool isPossiblyInWater, List<T> localPositions, CalculationParameters parameters);

        /// <summary>
        /// Full resolution by default; the downsampling subclass overrides this.
        /// </summary>
        public virtual int DownsamplingFactor => 1;
    }
}
