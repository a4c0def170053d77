using SeltaVel.Core.Types;
using UnityEngine;

namespace SeltaVel.Core.Buoyancy
{
    /// <summary>
    /// Stored information about the block that we don't want to calculate every time.
    /// Such as the possition of a block, volume and centre of mass, but NOT mass
    /// </summary>
    public class BuoyancyObject
    {
        /// <summary>
        /// Where is the block relative the the 0,0,0 coord used to calculated the buoyancy?
        /// </summary>
        public Vector3i LocalPosition { get; set; }
        public Quaternion LocalRotation { get; set; }

        /// <summary>
        /// Expressed in the block's unrotated frame, so it must be rotated by LocalRotation before
        /// use.
        /// </summary>
        public Vector3 OurLocalCentre { get; set; } //Local Rotation-dependent

        /// <summary>
        /// Volume of the block in m3
        /// </summary>
        public float Volume { get; set; }

        /// <summary>
        /// We want a safe way to identify the object uniquely
        /// </summary>
        public object Identifier { get; set; }

        public bool IsAlive { get; set; }

        public bool OddShape { get; set; }

        /// <summary>
        /// Cubic blocks use their grid position; odd shapes add their rotated centre so the sample
        /// point is the true middle of the shape.
        /// </summary>
        public Vector3 CalculateLocalPosition()
        {
            Vector3 local = (LocalPosition);

            if (OddShape)
            {
                local = (LocalPosition) + (LocalRotation * OurLocalCentre);
            }

            return local;
        }

        /// <summary>
        /// Drops the identifier reference so the block object is no longer kept reachable through
        /// this record.
        /// </summary>
        public void CleanUp()
        {
            Identifier = null;
        }
    }
}
