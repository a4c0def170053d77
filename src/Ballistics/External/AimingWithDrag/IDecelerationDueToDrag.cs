using UnityEngine;
using SeltaVel.Core.Units;

namespace SeltaVel.Core.Ballistics.External.AimingWithDrag
{
    public interface IDecelerationDueToDrag
    {
        // This is the bit that's important. How much does a given velocity decelerate in a given time.
        Vector3 GetVelocityChange( Vector3 v, float dt );
        /// <summary>
        /// Same calculation, taking and returning scalar Speed values.
        /// </summary>
        Speed GetVelocityChange( Speed v, float dt );
    }
}
