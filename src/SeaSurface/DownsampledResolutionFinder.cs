/*
 * Caches water heights at reduced resolution. Positions map to cells of width samplingFactor, and
 * only the first position in each cell is evaluated during an UpdateAll pass. Lookups read that
 * cell's value and fall back to an uncached calculation when the cell is empty. An iteration
 * counter marks which cells have already been filled in the current pass.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.Collections.Arrays;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.SeaSurface
{
    public class DownsampledResolutionFinder<T> : AbstractLocalWaterLevelFinder<T>
    {


        private readonly float _samplingFactor;

        private IStorageTwoD<int> _iterationMap;

        public override int DownsamplingFactor
        {
            get { return (int) _samplingFactor; }
        }

        public DownsampledResolutionFinder(Func<T, Vector3i> fnConversion, int samplingFactor) : base(fnConversion)
        {

            this._samplingFactor = samplingFactor;

            // A factor below 2 throws, so an instance of this class always downsamples.
            if (this._samplingFactor < 2)
            {
                throw new ArithmeticException($"Why create a downsampler with a factor of {this._samplingFactor}");
            }

            this._iterationMap = new TwoDDictionaryTwoD<int>();
        }

        public override float GetWaterLevel(Vector3i localPosition)
        {
            return GetWaterLevel(localPosition.x, localPosition.z);
        }

        public int RoundMe(int x)
        {
            // _samplingFactor is a float, so the division is done in floating point before
            // rounding to the nearest cell; with factor 4, x = 9 gives 2.25 → cell 2 and x = 11
            // gives 2.75 → cell 3.
            return Mathf.RoundToInt(x / _samplingFactor);
        }

        public override float GetWaterLevel(int x, int z)
        {
            if (Active == false)
            {
                return -1000;
            }

            if (WaterLevelArray.TryRead(RoundMe(x),RoundMe(z), out var b))
            {
                return b;
            }

            if (LastParameterSet == null)
            {
                return -10000;
            }

            // On a cache miss the height is computed from the raw x and z at height 0 and is not
            // written back.
            return LastParameterSet.CalcLevel(new Vector3(x, 0, z));
        }

        public override void UpdateAll(bool isPossiblyInWater,List<T> localPositions, CalculationParameters parameters)
        {
            this.LastParameterSet = parameters;
            IsPossiblyInWater = isPossiblyInWater;
            MaximumWaterLevel = -1000;

            // Each new pass makes every stored stamp stale, so neither map needs clearing between
            // updates; the first pass uses 1.
            _currentIteration++;

            for (int i = 0; i < localPositions.Count; i++)
            {
                Vector3i localPosition = FnConversion(localPositions[i]);

                var x = RoundMe(localPosition.x);
                var z = RoundMe(localPosition.z);

                // A cell already stamped in this pass was filled by an earlier position, so later
                // positions in the same cell are skipped.
                if (_iterationMap.Read(x,z) == _currentIteration)
                {
                    continue;
                }

                var b = parameters.CalcLevel(localPosition);

                MaximumWaterLevel = Mathf.Max(MaximumWaterLevel, b);

                WaterLevelArray.Write(x, z, b);
                _iterationMap.Write(x,z,_currentIteration);
            }
        }

        public override void CleanUp()
        {
            base.CleanUp();
            _iterationMap.Clear();
            _iterationMap = null;
        }

        private int _currentIteration = 0;
    }
}
