using System.Collections;
using System.Collections.Generic;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Returns;
using SeltaVel.Core.SeaSurface;
using SeltaVel.Core.Timing;
using SeltaVel.Profiling;
using UnityEngine;

namespace SeltaVel.Core.Buoyancy
{
    /// <summary>
    /// Runs as a coroutine spread over frames. After every 100 objects it publishes that chunk as
    /// one element and yields.
    /// </summary>
    public class BuoyancyCalculatorFull : BuoyancyCalculatorAbstract
    {

        public override BuoyancyCalculationType CalculationType => BuoyancyCalculationType.Full;


        public BuoyancyCalculatorFull(List<BuoyancyObject> buoyancyObjects, IPositionAndRotationReturn constructPosAndRot) : base(buoyancyObjects, constructPosAndRot)
        {
        }


        /// <summary>
        /// Reports not started while there is no coroutine runner, so a later KickOffIfNeccessary
        /// tries again; once started, one coroutine runs per calculator.
        /// </summary>
        protected override bool KickOff()
        {
            if (Timing.Internal.CoroutineRunner.i == null) return false;
            CoroutineLaunch.StartThisCoroutine(BuoyancyRecalc());
            return true;
        }

        public IEnumerator BuoyancyRecalc()
        {
            int collection = 0;
            while (true)
            {
                // Checked at the start of each pass. An invalid construct ends the coroutine for
                // good.
                if (StopFlag || !ConstructPosAndRot.Valid)
                {
                    yield break;
                }

                if (P.Active) AbstractModule<BuoyancyProfiler>.Instance.FullCalc.Start();

                // When possibly out of water, all elements are cleared.
                if (!Water.IsPossiblyInWater)
                {
                    NotInWater(ref collection);
                }
                else
                {

                    PositionGlobaliser positioner = new PositionGlobaliser(ConstructPosAndRot.Position, ConstructPosAndRot.Rotation);

                    int count = 0;
                    Vector3 totalPosition = Vector3.zero;
                    float totalUnderwaterVolume = 0f;

                    for (int childrenCount = BuoyancyObjects.Count, ii = 0; ii < childrenCount; ii++)
                    {
                        var b = BuoyancyObjects[ii];
                        if (b.IsAlive)
                        {

                            var localPosition = b.CalculateLocalPosition();


                            //Get the positional and velocitional data for the buoyancy object
                            float objectAltitude = positioner.GetAltitude(localPosition) - 0.5f; //The half is for a visual

                            // This cheap test skips sampling the surface for objects above the
                            // highest possible water.
                            if (objectAltitude < Water.MaximumWaterLevel) //Would be below the maximum water level
                            {
                                //Get the wave height there and hence find the depth
                                float wlHere = Water.GetWaterLevel(b.LocalPosition);
                                // Positive depth means the object is below the surface there.
                                float depth = wlHere - objectAltitude;

                                //Only generate force if in water
                                if (depth >= 0)
                                {

                                    //Full form buoyancy force T or S
                                    float underWaterVolume = Mathf.Min(depth, 1f) * b.Volume;
                                    // Submersion is capped at one metre, so depth 0.4 with Volume
                                    // 2 gives 0.8 and depth 3 gives the full 2. The sums are
                                    // weighted so Add can divide out the centre.
                                    totalUnderwaterVolume += underWaterVolume;
                                    totalPosition += localPosition * underWaterVolume;


                                }
                            }
                        }

                        // count includes dead objects, so element n always covers objects 100n to
                        // 100n+99.
                        if (++count % 100 == 0)
                        {
                            Add(ref collection, totalPosition, totalUnderwaterVolume, false);

                            if (P.Active) AbstractModule<BuoyancyProfiler>.Instance.FullCalc.Finish();
                            yield return null;
                            if (P.Active) AbstractModule<BuoyancyProfiler>.Instance.FullCalc.Start();

                            // The construct may have gone during the yield, so this is checked
                            // again.
                            if (StopFlag || !ConstructPosAndRot.Valid) // Underwater node has been destroyed
                            {
                                //Exit if the underwater node has been destroyed
                                yield break;
                            }

                            // Rebuilt after the pause because the construct may have moved.
                            positioner = new PositionGlobaliser(ConstructPosAndRot.Position, ConstructPosAndRot.Rotation);


                            totalPosition = Vector3.zero;
                            totalUnderwaterVolume = 0f;

                            childrenCount = BuoyancyObjects.Count; //Refresh, the list may have changed while paused. Outer loop easily has 10k+ things
                        }

                    }

                    // Closes the pass with the last partial chunk. With an exact multiple of 100
                    // objects, this element has zero volume.
                    Add(ref collection, totalPosition, totalUnderwaterVolume, true);
                }


                if (P.Active) AbstractModule<BuoyancyProfiler>.Instance.FullCalc.Finish();
                // Waits one frame between full passes.
                yield return null;
            }
        }
    }
}
