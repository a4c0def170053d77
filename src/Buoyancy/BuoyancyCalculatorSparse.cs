/*
 * Estimates the underwater volume of a construct, and the volume-weighted local centre of that
 * volume, from a random sample of its buoyancy objects, running as a coroutine across frames.
 * KickOff starts BuoyancyRecalc, which loops at most once per frame until StopFlag is set or the
 * construct's position becomes invalid. Each pass either calls NotInWater or samples blocks,
 * pushing partial sums through Add every 100 samples and a closing sum flagged true at the end.
 * The collection counter is shared by all passes through ref calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SeltaVel.Core.Geometry;
using SeltaVel.Profiling;
using SeltaVel.Core.Help;
using SeltaVel.Core.Logger;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Timing;

namespace SeltaVel.Core.Buoyancy
{
    public class BuoyancyCalculatorSparse : BuoyancyCalculatorAbstract
    {
        public override BuoyancyCalculationType CalculationType { get { return BuoyancyCalculationType.Sparse; } }

        /// <summary>
        /// Constructor.
        /// Make a list of the objects to perform our calculations on
        /// </summary>
        /// <param name="buoyancyObjects"></param>
        /// <param name="constructPosAndRot"></param>
        public BuoyancyCalculatorSparse(List<BuoyancyObject> buoyancyObjects, IPositionAndRotationReturn constructPosAndRot) : base(buoyancyObjects, constructPosAndRot)
        {

        }

        /// <summary>
        /// Kick off the buoyancy calculations
        /// </summary>
        /// <returns></returns>
        protected override bool KickOff()
        {
            // If Timing.Internal.CoroutineRunner.i is null, nothing is started and false is
            // returned.
            if (Timing.Internal.CoroutineRunner.i == null) return false;
            CoroutineLaunch.StartThisCoroutine(BuoyancyRecalc());

            return true;
        }

        /// <summary>
        /// Get the buoyancy from a sample of the blocks.
        /// The work is spread over several frames.
        /// </summary>
        /// <returns></returns>
        public IEnumerator BuoyancyRecalc()
        {
            // Declared outside the loop so its value, updated by NotInWater and Add through ref,
            // carries over between passes.
            int collection = 0;

            while (true)
            {
                if (StopFlag || !ConstructPosAndRot.Valid)
                {
                    yield break;
                }

                if (P.Active) AbstractModule<BuoyancyProfiler>.Instance.SparseCalc.Start();

                if (!Water.IsPossiblyInWater)
                {
                    NotInWater(ref collection);
                }
                else
                {
                    var positioner = new PositionGlobaliser(ConstructPosAndRot.Position, ConstructPosAndRot.Rotation);

                    int count = 0;

                    var totalLocalPosition = Vector3.zero;
                    float totalUnderwaterVolume = 0;

                    // Generate receives the object count and 1000; While hands back sample
                    // indices, and Step scales each pushed sum.
                    var sparseLooper = RandomStepAndOffset.Generate(BuoyancyObjects.Count, 1000);

                    int counter;

                    while (sparseLooper.While(out counter))
                    {
                        // The list can change while the routine is paused at a yield, so an index
                        // past its end stops the sampling for this pass.
                        if (BuoyancyObjects.Count > counter)
                        {
                            var block = BuoyancyObjects[counter];

                            if (block.IsAlive)
                            {
                                Vector3 localPosition = block.CalculateLocalPosition();

                                // The sampled point's altitude is lowered by 0.5; blocks at or
                                // above Water.MaximumWaterLevel skip the water-level lookup.
                                float objectAltitude = positioner.GetAltitude(localPosition) - 0.5f;

                                if (objectAltitude < Water.MaximumWaterLevel)
                                {
                                    float wlHere = Water.GetWaterLevel(block.LocalPosition);
                                    float depth = wlHere - objectAltitude;

                                    // How much of this coord's volume lies in the water
                                    if (depth >= 0)
                                    {
                                        // Depth is capped at 1, so the whole volume counts from
                                        // depth 1 down. Example: Volume 2 at depth 0.3 adds 0.6,
                                        // and at depth 1.7 it adds 2.
                                        float underWaterVolume = Mathf.Min(depth, 1) * block.Volume;

                                        totalUnderwaterVolume += underWaterVolume;
                                        // Positions are weighted by their underwater volume, so
                                        // this sum divided by the volume sum is the
                                        // volume-weighted centre.
                                        totalLocalPosition += localPosition * underWaterVolume;
                                    }

                                }
                            }

                            count++;

                            // Every 100 sampled blocks, live or dead, the partial sums are pushed
                            // and the routine yields.
                            if (count % 100 == 0)
                            {
                                Add(ref collection, totalLocalPosition * sparseLooper.Step, totalUnderwaterVolume * sparseLooper.Step, false);
                                // Profiling stops before each yield and restarts after it, so
                                // waiting frames are not timed.
                                if (P.Active) AbstractModule<BuoyancyProfiler>.Instance.SparseCalc.Finish();

                                yield return null;

                                if (P.Active) AbstractModule<BuoyancyProfiler>.Instance.SparseCalc.Start();

                                // Time passes at the yield, so the stop and validity checks repeat
                                // and the positioner is rebuilt from the current position and
                                // rotation.
                                if (StopFlag || !ConstructPosAndRot.Valid)
                                {
                                    yield break;
                                }

                                positioner = new PositionGlobaliser(ConstructPosAndRot.Position, ConstructPosAndRot.Rotation);

                                // The batch just pushed is cleared so that no block is added
                                // twice.
                                totalLocalPosition = Vector3.zero;
                                totalUnderwaterVolume = 0;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Pushes the remainder with true, while the batch pushes above pass false.
                    Add(ref collection, totalLocalPosition * sparseLooper.Step, totalUnderwaterVolume * sparseLooper.Step, true);
                }

                if (P.Active) AbstractModule<BuoyancyProfiler>.Instance.SparseCalc.Finish();

                yield return null;
            }
        }
    }
}
