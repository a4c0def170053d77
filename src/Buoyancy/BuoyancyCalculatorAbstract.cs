/*
 * Holds the state and result list shared by buoyancy calculators. A subclass's pass feeds running
 * sums of volume-weighted positions and underwater volumes into Add. Add turns each batch into one
 * BuoyancyElement with a centre and a volume, and it reuses slots in Bits from one pass to the
 * next. KickOffIfNeccessary always stores the latest water finder, but it calls KickOff only until
 * KickOff reports success. Stop and CleanUpOnDestroy raise StopFlag for subclass work to read, and
 * CleanUpOnDestroy also releases the references the calculator holds.
 */
using System.Collections.Generic;
using SeltaVel.Core.SeaSurface;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Units;
using SeltaVel.Core.Geometry;
using SeltaVel.Core.Returns;
using SeltaVel.Profiling;
using UnityEngine;

namespace SeltaVel.Core.Buoyancy
{
    /// <summary>
    /// One aggregated buoyancy point: a position in construct-local space and the underwater volume
    /// there, in cubic metres.
    /// </summary>
    public class BuoyancyElement
    {
        public Vector3 LocalPosition;
        public Volume UnderwaterVolume;

        public BuoyancyElement(Vector3 localPosition, float underwaterVolume)
        {
            LocalPosition = localPosition;
            UnderwaterVolume = new Volume(underwaterVolume, VolumeUnit.M3);
        }

    }

    public abstract class BuoyancyCalculatorAbstract : IBuoyancyCalculator
    {
        protected List<BuoyancyObject> BuoyancyObjects;
        protected ILocalWaterLevelFinder Water;
        protected IPositionAndRotationReturn ConstructPosAndRot;

        /// <summary>
        /// Results written by Add; entries are changed in place, and the list is trimmed to the
        /// number of batches the last finished pass produced.
        /// </summary>
        public List<BuoyancyElement> Bits { get; set; } = new List<BuoyancyElement>();

        protected bool StopFlag { get; private set; } = false;

        public abstract BuoyancyCalculationType CalculationType { get; }

        /// <summary>
        /// Set only after KickOff reports success, so a failed start is tried again on the next
        /// KickOffIfNeccessary call; nothing here resets it.
        /// </summary>
        bool _running = false;

        protected BuoyancyCalculatorAbstract(List<BuoyancyObject> buoyancyObjects, IPositionAndRotationReturn constructPosAndRot)
        {
            BuoyancyObjects = buoyancyObjects;
            ConstructPosAndRot = constructPosAndRot;
        }

        public void Stop()
        {
            StopFlag = true;
        }




        /// <summary>
        /// collection is the index of the slot to write. The position arrives as a volume-weighted
        /// sum, so dividing by the volume gives the centre: a sum of (2,0,4) with volume 2 gives
        /// (1,0,2). Below a volume of 0.1 the slot is zeroed instead, which avoids dividing by a
        /// tiny or zero volume.
        /// </summary>
        protected void Add(ref int collection, Vector3 localPosition, float underwaterVolume, bool removeLeftOvers)
        {
            if (underwaterVolume >= 0.1f)
            {
                localPosition /= underwaterVolume;
            }
            else
            {
                localPosition = Vector3.zero;
                underwaterVolume = 0f;
            }

            // Appends when the slot index has reached the end of the list, otherwise overwrites
            // the existing element.
            if (Bits.Count <= collection)
            {
                Bits.Add(new BuoyancyElement(localPosition, underwaterVolume));
            }
            else
            {
                Bits[collection].LocalPosition = localPosition;
                Bits[collection].UnderwaterVolume = new Volume(underwaterVolume, VolumeUnit.M3);
            }

            // On a pass's last batch, entries beyond this slot that are left over from a longer
            // earlier pass are cut, and numbering restarts; writing slot 2 leaves Bits with 3
            // elements.
            if (removeLeftOvers)
            {
                Bits = Bits.GetRange(0, collection + 1);
                collection = 0;
            }
            else
            {
                collection = collection + 1;
            }
        }

        /// <summary>
        /// Empties the results and restarts slot numbering at zero.
        /// </summary>
        protected void NotInWater(ref int collection)
        {
            Bits.Clear();
            collection = 0;
        }

        public void KickOffIfNeccessary(ILocalWaterLevelFinder waterLevel)
        {
            Water = waterLevel;
            if (!_running)
            {
                if (KickOff())
                {
                    _running = true;
                }
            }
        }

        protected abstract bool KickOff();

        /// <summary>
        /// StopFlag is raised before the references are released, so running work sees the flag and
        /// exits.
        /// </summary>
        public void CleanUpOnDestroy()
        {
            StopFlag = true;
            Bits.Clear();
            Water = null;
            ConstructPosAndRot = null;
            BuoyancyObjects = null;
        }




    }

}
